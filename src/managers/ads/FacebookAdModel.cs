using AudienceNetwork;
using System;
using UnityEngine;

namespace managers.ads
{
    /// <summary>
    /// Facebook Audience Network backend for IAdsModel. Init must run before Load, Show, IsValid or
    /// any banner call, because it creates the ad objects those calls use.
    /// </summary>
    public class FacebookAdModel : IAdsModel
    {
        private const string RewardPlacementId = "YOUR_REWARDED_PLACEMENT_ID";
        private const string bannerPlacementId = "YOUR_BANNER_PLACEMENT_ID";

        AudienceNetwork.RewardedVideoAd rewardedVideoAd;
        AudienceNetwork.AdView adView;
        private Action loadedAct;
        private Action errorsAct;
        private Action rewardedAct;
        private Action bannerOpen;
        int pos = 0;
        bool hasBanner;
        public FacebookAdModel()
        {
        }

        public string GetName()
        {
            return "Facebook";
        }

        /// <summary>
        /// Stores the four callbacks. Then it builds a banner view and a rewarded video ad. Each is
        /// registered to its own GameObject that is kept across scene loads, so SDK callbacks keep
        /// arriving after a scene change.
        /// </summary>
        public void Init(Action loaded, Action rewarded, Action errors, Action bannerClick)
        {
            rewardedAct = rewarded;
            errorsAct = errors;
            loadedAct = loaded;
            bannerOpen = bannerClick;
            GameObject facebookAds = new GameObject("facebookAds");
            GameObject.DontDestroyOnLoad(facebookAds);
            // Create a banner's ad view with a unique placement ID (generate your own on the Facebook app settings).
            // Use different ID for each ad placement in your app.
            adView = new AudienceNetwork.AdView(bannerPlacementId, AdSize.BANNER_HEIGHT_50);
            // Register the ad view's game object with its corresponding native bridge adapter class.
            // The name of the top-level game object must be the name of the native C# bridge adapter class used by the SDK.
            // In this case, the native bridge adapter class used is BannerViewBridgeAdapter.
            adView.Register(facebookAds);

            // Set delegates for for banner ad events.
            adView.AdViewDidFailWithError = new FBAdViewBridgeErrorCallback(AdViewDidFailWithError);
            adView.AdViewDidClick = new FBAdViewBridgeCallback(AdViewDidClick);

            GameObject facebookRegardedV = new GameObject("facebookRewardedV");
            GameObject.DontDestroyOnLoad(facebookRegardedV);
            // Create the rewarded video ad with the provided placement ID and the unique  name for the game object.
            // The game object can be any valid 'name' in Unity because its used to invoke the callback functions only.
            rewardedVideoAd = new AudienceNetwork.RewardedVideoAd(RewardPlacementId);
            // Register the ad's game object with its corresponding native bridge adapter class.
            // The name of the top-level game object must be the name of the bridge adapter class being used.
            // In this case, the native bridge adapter class used is RewardedVideoBridgeAdapter.
            rewardedVideoAd.Register(facebookRegardedV);

            // Set delegates for when the rewarded video ad loads, logs an impression, fails to load, and is clicked
            rewardedVideoAd.RewardedVideoAdDidLoad = new FBRewardedVideoAdBridgeCallback(RewardAdLoaded);
            rewardedVideoAd.RewardedVideoAdWillLogImpression = new FBRewardedVideoAdBridgeCallback(RewardedVideoAdWillLogImpression);
            rewardedVideoAd.RewardedVideoAdDidFailWithError = new FBRewardedVideoAdBridgeErrorCallback(RewardedVideoAdDidFailWithError);
            rewardedVideoAd.RewardedVideoAdDidClick = new FBRewardedVideoAdBridgeCallback(RewardedVideoAdDidClick);
            rewardedVideoAd.RewardedVideoAdComplete = new FBRewardedVideoAdBridgeCallback(RewardedVideoAdComplete);
            // Starts a load right away so an ad may be ready before the first Show. The result
            // comes back through RewardAdLoaded or RewardedVideoAdDidFailWithError.
            rewardedVideoAd.loadAdFromData();
        }

        void AdViewDidClick()
        {
            bannerOpen();
        }
        void OnTimer()
        {
            pos += 10;
            Debug.Log(pos);
            adView.Show(pos);
        }
        public void Load()
        {
            rewardedVideoAd.LoadAd();
        }

        /// <summary>
        /// hasBanner records that a banner was requested, so RemoveBanner disposes the view only
        /// after ShowBanner has run at least once.
        /// </summary>
        public void ShowBanner()
        {
            hasBanner = true;
            adView.LoadAd();
            adView.Show(AdPosition.BOTTOM);
        }
        void AdViewDidFailWithError(string error)
        {
            Debug.Log("Ad view failed to load with error: " + error);
        }
        public void RemoveBanner()
        {
            if (hasBanner)
            {
                adView.Dispose();
                // A disposed view cannot show again, so a new one stands ready for ShowBanner.
                adView = new AudienceNetwork.AdView(bannerPlacementId, AdSize.BANNER_HEIGHT_50);
                adView.Register(GameObject.Find("facebookAds"));
                adView.AdViewDidFailWithError = new FBAdViewBridgeErrorCallback(AdViewDidFailWithError);
                adView.AdViewDidClick = new FBAdViewBridgeCallback(AdViewDidClick);
            }
        }

        public bool IsValid()
        {
            return rewardedVideoAd.IsValid();
        }

        public void Show()
        {
            rewardedVideoAd.Show();
        }
        void RewardAdLoaded()
        {
            Debug.Log("facebook ad loaded.");
            loadedAct();
        }
        void RewardedVideoAdWillLogImpression()
        {
            Debug.Log("facebook ad logged impression.");
        }
        void RewardedVideoAdComplete()
        {
            Debug.Log("facebook ad completed.");
            rewardedAct();
        }
        void RewardedVideoAdDidClick()
        {
            Debug.Log("facebook ad clicked.");
        }
        /// <summary>
        /// Load failures go through errorsAct so the caller can reset its waiting state.
        /// </summary>
        void RewardedVideoAdDidFailWithError(string error)
        {
            Debug.Log("facebook ad failed to load with error: " + error);
            errorsAct();
        }
    }
}
