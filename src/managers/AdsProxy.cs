/*
 * Runs rewarded and banner ads through one active ad model and reports the results as AdsEvent
 * dispatches and tracking points. Init hands the same four callbacks (loaded, rewarded, error,
 * banner click) to two models, chosen by plugin name. SetCurr must run before any call that uses
 * pm; BeginAds (through Prepare) and ShowRewardAd both call it. A reward request either shows a
 * valid ad at once, or starts one load, opens a blocker and waits for Loaded to show it. Rewared
 * and Error close the blocker. In the editor no model is touched: rewards are granted at once and
 * IsValid reports true.
 */
using UnityEngine;
using managers.ads;
using UnityEngine.Advertisements;
using managers.events;

namespace managers
{
    public class AdsProxy : com.jallevia.events.EventDispatcher
    {

        /// <summary>
        /// Active model, assigned only by SetCurr; it is null until SetCurr has run.
        /// </summary>
        IAdsModel pm;
        /// <summary>
        /// Set when a reward ad was asked for while none was valid, so that Loaded shows it once it
        /// arrives; Show, CloseShow and Error clear it.
        /// </summary>
        bool readyShow;
        /// <summary>
        /// Keeps repeated ShowRewardAd calls from starting another Load and another OPEN_BLOCKER
        /// while one load is still pending; Loaded and Error clear it.
        /// </summary>
        bool isLoading;
        /// <summary>
        /// Kept from ShowRewardAd because the model calls Rewared later with no arguments, and
        /// Rewared needs it for the tracking point and the REWARDED event.
        /// </summary>
        AwardType awardType;

        FacebookAdModel facebook = new FacebookAdModel();
        AdmobModel admob = new AdmobModel();
        UnityAdsModel unity = new UnityAdsModel();
        public AdsProxy()
        {
        }

        bool IsEditor()
        {
            return Application.platform == RuntimePlatform.WindowsEditor
              || Application.platform == RuntimePlatform.OSXEditor;
        }

        /// <summary>
        /// Outside the editor, both chosen models get the same callbacks, so a load, reward or
        /// error from either one reaches this proxy. In the editor nothing is set up.
        /// </summary>
        public void Init()
        {
            if (!IsEditor())
            {
                if (plat.Plat.google.pluginName == "google")
                {
                    facebook.Init(Loaded, Rewared, Error, ClickBanner);
                    admob.Init(Loaded, Rewared, Error, ClickBanner);
                }
                else
                {
                    unity.Init(Loaded, Rewared, Error, ClickBanner);
                    admob.Init(Loaded, Rewared, Error, ClickBanner);
                }
            }
        }

        void ClickBanner()
        {
            Proxies.point.Record(false, (int)TDPointType.BANNER_CLICK, 0, 0);
        }
        public void BeginAds()
        {
            // Prepare goes through framework.Core.CallLater instead of running inline here.
            framework.Core.CallLater(Prepare);
        }

        /// <summary>
        /// Picks the model, starts a reward load, and clears any earlier banner before showing the
        /// banner again.
        /// </summary>
        void Prepare()
        {
            SetCurr();
            Debug.Log("adsProxy Prepare");
            if (!IsEditor())
            {
                pm.Load();
                Debug.Log(pm.GetName() + "show banner");
                pm.RemoveBanner();
                pm.ShowBanner();
            }

        }

        void SetCurr()
        {
            if (plat.Plat.google.pluginName == "google")
            {
                pm = admob;
            }
            else
            {
                pm = unity;
            }
            Debug.Log("当前广告平台:" + pm);
        }
        /// <summary>
        /// Call flow: a valid ad is shown at once. Otherwise the request is marked pending, and
        /// Loaded shows the ad when the model reports it.
        /// </summary>
        public void ShowRewardAd(AwardType awardType)
        {
            SetCurr();
            this.awardType = awardType;
            if (IsEditor())
            {
                Rewared();
                return;
            }

            // Award types outside the three cases are still recorded, with type 0.
            int tdType = 0;
            switch (awardType)
            {
                case AwardType.OFFLINE:
                    tdType = (int)TDPointType.BOX_AD_SUCCESS;
                    break;
                case AwardType.SPEED:
                    tdType = (int)TDPointType.SPD_AD_SUCCESS;
                    break;
                case AwardType.UPSHIP:
                    tdType = (int)TDPointType.UPSHIP_AD_SUCCESS;
                    break;
            }

            Proxies.point.Record(false, tdType, 0, 0);

            Debug.Log(pm.GetName() + "adsProxy ShowRewardAd" + pm.IsValid());
            // Example: on the first call with no valid ad, readyShow and isLoading become true,
            // Load runs and the blocker opens. A second call before Loaded only sets readyShow
            // again.
            if (pm.IsValid())
            {
                pm.Show();
                readyShow = false;
                Debug.Log(pm.GetName() + "Show" + readyShow);
            }
            else
            {
                readyShow = true;
                if (!isLoading)
                {
                    Debug.Log(pm.GetName() + "Show load" + readyShow);
                    isLoading = true;
                    pm.Load();
                    DispatchEvent(AdsEvent.OPEN_BLOCKER);
                }
            }
        }
        /// <summary>
        /// A load that nobody is waiting for only announces READY, and only if the model now
        /// reports a valid ad.
        /// </summary>
        void Loaded()
        {
            Debug.Log(pm.GetName() + "adsProxy Loaded" + readyShow);
            if (IsEditor())
            {
                return;
            }
            isLoading = false;
            if (readyShow)
            {
                pm.Show();
                readyShow = false;
                Debug.Log(pm.GetName() + "Show");
            }
            else
            {
                if (pm.IsValid())
                {
                    Debug.Log(pm.GetName() + "adsProxy READY");
                    DispatchEvent(AdsEvent.READY);
                }
            }
        }

        /// <summary>
        /// Drops a pending show, so a later Loaded only signals READY; isLoading is left as it is.
        /// </summary>
        public void CloseShow()
        {
            readyShow = false;
        }

        /// <summary>
        /// Outside the editor this reads pm, so SetCurr must have run first.
        /// </summary>
        public bool IsValid()
        {
            if (IsEditor())
            {
                return true;
            }
            return pm.IsValid();
        }
        /// <summary>
        /// Sends REWARDED before CLOSE_BLOCKER, with the stored awardType attached so listeners
        /// know which reward to grant.
        /// </summary>
        void Rewared()
        {
            int tdType = 0;
            switch (awardType)
            {
                case AwardType.OFFLINE:
                    tdType = (int)TDPointType.WATCH_BOX_AD_SUCCESS;
                    break;
                case AwardType.SPEED:
                    tdType = (int)TDPointType.WATCH_SPD_AD_SUCCESS;
                    break;
                case AwardType.UPSHIP:
                    tdType = (int)TDPointType.WATCH_UPSHIP_AD_SUCCESS;
                    break;
            }

            Proxies.point.Record(false, tdType, 0, 0);
            var ev = new AdsEvent(AdsEvent.REWARDED);
            ev.awardType = awardType;
            DispatchEvent(ev);
            DispatchEvent(AdsEvent.CLOSE_BLOCKER);
        }
        /// <summary>
        /// Resets both flags so the next ShowRewardAd can start a fresh load, and closes the
        /// blocker that ShowRewardAd opened.
        /// </summary>
        void Error()
        {
            isLoading = false;
            readyShow = false;
            DispatchEvent(AdsEvent.CLOSE_BLOCKER);
        }
    }
}
