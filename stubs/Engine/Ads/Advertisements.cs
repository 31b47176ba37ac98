// Stand-in for the Unity Ads SDK (namespace UnityEngine.Advertisements): ready a second after
// Initialize, and a shown video is watched to the end. No ad service is reached.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool ready;

        public static bool isSupported { get { return true; } }

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            Debug.Log("UnityAds: initialize " + gameId + (testMode ? " in test mode" : ""));
            isInitialized = true;
            PlayerLoop.Schedule(1f, () => ready = true);
        }

        public static bool IsReady(string placementId) { return ready; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            var result = ready ? ShowResult.Finished : ShowResult.Failed;
            ready = false;
            PlayerLoop.Schedule(1f, () =>
            {
                if (showOptions.resultCallback != null) showOptions.resultCallback(result);
                PlayerLoop.Schedule(1f, () => ready = true);
            });
        }
    }
}
