/*
 * IAdsModel implementation backed by the Admob plugin singleton. Init stores four callbacks, sets
 * the ad unit IDs, subscribes to banner and rewarded-video events and initializes the SDK. Load
 * requests a rewarded video, IsValid reports whether one is ready, and Show plays it. The reward
 * outcome is settled when the video closes: Show clears isRewarded, onRewarded sets it, and
 * onAdClosed picks the rewarded or the error callback. Init must run first, because the other
 * methods use the ad field it assigns.
 */
using admob;
using System;

namespace managers.ads
{
    public class AdmobModel : IAdsModel
    {
        private string appID = string.Empty;
        private string bannerID = string.Empty;
        private string interstitialID = string.Empty;
        private string videoID = string.Empty;
        private string nativeBannerID = string.Empty;
        private Admob ad;
        /// <summary>
        /// Set only by an onRewarded event, and read when the video closes.
        /// </summary>
        private bool isRewarded = false;
        private Action loadedAct;
        private Action errorsAct;
        private Action rewardedAct;
        private Action bannerOpen;
        public AdmobModel()
        {
        }

        public string GetName()
        {
            return "Admob";
        }

        public void Init(Action loaded, Action rewarded, Action errors, Action bannerClick)
        {
            rewardedAct = rewarded;
            errorsAct = errors;
            loadedAct = loaded;
            bannerOpen = bannerClick;

            appID = "YOUR_ADMOB_APP_ID";
            bannerID = "YOUR_ADMOB_BANNER_ID";
            interstitialID = "ca-app-pub-3940256099942544/1033173712";
            videoID="YOUR_ADMOB_REWARDED_VIDEO_ID";
            nativeBannerID = "ca-app-pub-3940256099942544/2247696110";

            // Handlers are attached before the SDK starts, so early events are not missed.
            ad = Admob.Instance();
            ad.bannerEventHandler += new Admob.AdmobEventHandler(onBannerEvent);
            ad.rewardedVideoEventHandler += new Admob.AdmobEventHandler(onRewardedVideoEvent);
            ad.initSDK(appID);
            ad.initAdmob(bannerID, interstitialID);
            UnityEngine.Debug.Log("admob inited -------------"+appID);
        }

        public bool IsValid()
        {
            return ad.isRewardedVideoReady();
        }

        public void Load()
        {
            ad.loadRewardedVideo(videoID);
        }

        public void ShowBanner()
        {
            // The same "defaultBanner" name is what RemoveBanner passes to take the banner down.
            ad.showBannerRelative(AdSize.Banner, AdPosition.BOTTOM_CENTER, 0, "defaultBanner");
        }
        public void RemoveBanner()
        {
            ad.removeBanner("defaultBanner");
        }
        public void Show()
        {
            // Reset so that a reward from an earlier video cannot count for this one.
            isRewarded = false;
            ad.showRewardedVideo();
        }

        private void onBannerEvent(string eventName, string msg)
        {
            UnityEngine.Debug.Log("handler onAdmobBannerEvent---" + eventName + "   " + msg);
            // Only onAdOpened reaches the caller, through the bannerClick callback; other banner
            // events are only logged.
            if (eventName == "onAdOpened")
            {
                bannerOpen();
            }
        }
        private void onRewardedVideoEvent(string eventName, string msg)
        {
            UnityEngine.Debug.Log("Admob onRewardedVideoEvent---" + eventName +
                "  rewarded: " + msg);
            // Any event name other than the four cases is logged and ignored.
            switch (eventName)
            {
                case "onRewarded":
                    isRewarded = true;
                    break;
                case "onAdLoaded":
                    loadedAct();
                    break;
                // This relies on onRewarded arriving before onAdClosed. A video closed without
                // that event takes the error path.
                case "onAdClosed":
                    if (isRewarded)
                    {
                        rewardedAct();
                    }
                    else
                    {
                        errorsAct();
                    }
                    break;
                // A failed load goes straight to the error callback; loadedAct is not called.
                case "onAdFailedToLoad":
                    {
                        errorsAct();
                    }
                    break;
            }
        }
    }
}
