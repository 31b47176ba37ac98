// Stand-in for the Facebook Audience Network ad SDK (namespace AudienceNetwork): LoadAd loads,
// loadAdFromData without a bid payload fails as the SDK does, Show logs an impression and the
// video completes a second later; a disposed ad view can't be used. No ad service is reached.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public delegate void FBAdViewBridgeCallback();
    public delegate void FBAdViewBridgeErrorCallback(string error);
    public delegate void FBRewardedVideoAdBridgeCallback();
    public delegate void FBRewardedVideoAdBridgeErrorCallback(string error);

    public enum AdSize { BANNER_HEIGHT_50 }

    public enum AdPosition { BOTTOM }

    public class AdView : IDisposable
    {
        public FBAdViewBridgeErrorCallback AdViewDidFailWithError;
        public FBAdViewBridgeCallback AdViewDidClick;

        bool disposed;

        public AdView(string placementId, AdSize size) { }

        public void Register(GameObject gameObject) { }

        /// <summary>
        /// Only checks for disposal here. The SDK fetches a banner and reports through the view's
        /// callbacks, so AdViewDidFailWithError and AdViewDidClick never fire in this stub.
        /// </summary>
        public void LoadAd()
        {
            if (disposed) throw new ObjectDisposedException("AdView");
        }

        /// <summary>
        /// Returns whether the view is undisposed without drawing anything, while the SDK displays
        /// the banner at the given place.
        /// </summary>
        public bool Show(AdPosition position) { return !disposed; }

        public bool Show(double y) { return !disposed; }

        public void Dispose() { disposed = true; }
    }

    public class RewardedVideoAd
    {
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdDidLoad;
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdWillLogImpression;
        public FBRewardedVideoAdBridgeErrorCallback RewardedVideoAdDidFailWithError;
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdDidClick;
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdComplete;
        bool loaded;

        public RewardedVideoAd(string placementId) { }

        public void Register(GameObject gameObject) { }

        public void LoadAd()
        {
            PlayerLoop.Schedule(1f, () =>
            {
                loaded = true;
                if (RewardedVideoAdDidLoad != null) RewardedVideoAdDidLoad();
            });
        }

        public void loadAdFromData(string bidPayload = null)
        {
            PlayerLoop.Schedule(0, () =>
            {
                if (string.IsNullOrEmpty(bidPayload))
                {
                    if (RewardedVideoAdDidFailWithError != null) RewardedVideoAdDidFailWithError("no bid payload");
                    return;
                }
                LoadAd();
            });
        }

        public bool IsValid() { return loaded; }

        public bool Show()
        {
            // RewardedVideoAdDidClick never fires in this stub, unlike the SDK, where a tap on the
            // ad calls it.
            if (!loaded) return false;
            loaded = false;
            PlayerLoop.Schedule(0, () =>
            {
                if (RewardedVideoAdWillLogImpression != null) RewardedVideoAdWillLogImpression();
            });
            PlayerLoop.Schedule(1f, () =>
            {
                if (RewardedVideoAdComplete != null) RewardedVideoAdComplete();
            });
            return true;
        }
    }
}
