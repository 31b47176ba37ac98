// Stand-in for the Admob ad SDK's Unity plugin (namespace admob): a rewarded video loads on request
// and, when shown, is watched to the end; a banner shown is only logged. No ad service is reached.
using UnityEngine;

namespace admob
{
    public class AdSize
    {
        public static AdSize Banner = new AdSize();
    }

    public class AdPosition
    {
        public const int BOTTOM_CENTER = 5;
    }

    public class Admob
    {
        public delegate void AdmobEventHandler(string eventName, string msg);

        public event AdmobEventHandler bannerEventHandler;
        public event AdmobEventHandler rewardedVideoEventHandler;

        static Admob instance;
        bool videoReady;
        bool loading;

        public static Admob Instance()
        {
            if (instance == null) instance = new Admob();
            return instance;
        }

        /// <summary>
        /// Empty here, while the plugin initializes the SDK with the app id.
        /// </summary>
        public void initSDK(string appId) { }

        public void initAdmob(string bannerId, string interstitialId) { }

        public void loadRewardedVideo(string rewardedVideoId)
        {
            if (videoReady || loading) return;
            loading = true;
            PlayerLoop.Schedule(1f, () =>
            {
                loading = false;
                videoReady = true;
                Fire(rewardedVideoEventHandler, "onAdLoaded", "");
            });
        }

        public bool isRewardedVideoReady() { return videoReady; }

        public void showRewardedVideo()
        {
            if (!videoReady) return;
            videoReady = false;
            Debug.Log("admob: rewarded video shown");
            PlayerLoop.Schedule(1f, () =>
            {
                Fire(rewardedVideoEventHandler, "onRewarded", "");
                Fire(rewardedVideoEventHandler, "onAdClosed", "");
            });
        }

        public void showBannerRelative(AdSize size, int position, int marginY, string instanceName)
        {
            Debug.Log("admob: banner " + instanceName + " shown");
            PlayerLoop.Schedule(0, () => Fire(bannerEventHandler, "onAdLoaded", instanceName));
        }

        /// <summary>
        /// Does nothing here, while the plugin takes the named banner off the screen.
        /// </summary>
        public void removeBanner(string instanceName) { }

        static void Fire(AdmobEventHandler handler, string eventName, string msg)
        {
            if (handler != null) handler(eventName, msg);
        }
    }
}
