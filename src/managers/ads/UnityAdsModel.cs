/*
 * Wraps the Unity Advertisements rewarded placement behind the IAdsModel callbacks. Init stores
 * the callbacks and attaches a per-frame listener to a persistent MonoFrameObject. That listener
 * reports loaded once the placement becomes ready and then removes itself. Load reports at once if
 * the ad is ready, otherwise it re-attaches the listener, or initializes the SDK if that has not
 * happened yet. Show result codes map to the rewarded or error callback. Banner calls do nothing.
 */
using framework.gui;
using framework.gui.events;
using System;
using UnityEngine;
using UnityEngine.Advertisements;

namespace managers.ads
{
    public class UnityAdsModel : IAdsModel
    {
        public const string andId = "YOUR_ANDROID_GAME_ID";
        public const string iosId = "YOUR_IOS_GAME_ID";

        /// <summary>
        /// Placement id used for every readiness check and for Show.
        /// </summary>
        public string zoneid = "rewardedVideo";
        private Action loadedAct;
        private Action errorsAct;
        private Action rewardedAct;
        private Action bannerOpen;
        /// <summary>
        /// Source of the UPDATE events that drive the readiness polling.
        /// </summary>
        private MonoFrameObject frame;

        public UnityAdsModel()
        {
        }

        public string GetName()
        {
            return "UnityAds";
        }

        public void Init(Action loaded, Action rewarded, Action errors, Action bannerClick)
        {
            rewardedAct = rewarded;
            errorsAct = errors;
            loadedAct = loaded;
            bannerOpen = bannerClick;
            GameObject obj = new GameObject("UnityAds");
            frame = obj.AddComponent<MonoFrameObject>();
            frame.AddEventListener(MonoEvent.UPDATE, Update);
            GameObject.DontDestroyOnLoad(obj);
        }

        /// <summary>
        /// Per-frame poll. The listener removes itself on the first ready frame, so loadedAct fires
        /// once from here for each wait that Init or Load starts.
        /// </summary>
        private void Update(com.jallevia.events.Event obj)
        {
            if (Advertisement.IsReady(zoneid))
            {
                Debug.Log("u ads ready");
                frame.RemoveEventListener(MonoEvent.UPDATE, Update);
                loadedAct();
            }
        }

        public bool IsValid()
        {
            return Advertisement.IsReady(zoneid);
        }
        /// <summary>
        /// If the SDK is unsupported, this does nothing and neither callback fires. The Initialize
        /// branch does not add the listener itself.
        /// </summary>
        public void Load()
        {
            if (Advertisement.isSupported)
            {
                if (Advertisement.isInitialized)
                {
                    if (Advertisement.IsReady(zoneid))
                    {
                        loadedAct();
                        Debug.Log("u ads ready");
                    }
                    else
                    {
                        frame.AddEventListener(MonoEvent.UPDATE, Update);
                    }
                }
                else
                {
                    // The game id is chosen by platform, iOS or otherwise Android; the test mode
                    // follows Debug.isDebugBuild.
                    Advertisement.Initialize(Application.platform == RuntimePlatform.IPhonePlayer ? iosId : andId, Debug.isDebugBuild);
                }
            }
        }
        public void Show()
        {
            // Returns quietly when nothing is ready, so no result callback fires.
            if (!IsValid())
            {
                return;
            }
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(zoneid, options);
        }

        /// <summary>
        /// A skipped video calls neither rewardedAct nor errorsAct, so the caller gets no reward
        /// and no error callback.
        /// </summary>
        private void HandleShowResult(ShowResult result)
        {
            if (result == ShowResult.Finished)
            {
                Debug.Log("Video completed - Offer a reward to the player");
                rewardedAct();
            }
            else if (result == ShowResult.Skipped)
            {
                Debug.LogWarning("Video was skipped - Do NOT reward the player");

            }
            else if (result == ShowResult.Failed)
            {
                Debug.LogError("Video failed to show");
                errorsAct();
            }
        }

        /// <summary>
        /// This model has no banner; the method exists only to satisfy IAdsModel.
        /// </summary>
        public void ShowBanner()
        {
        }

        public void RemoveBanner()
        {
        }
    }
}
