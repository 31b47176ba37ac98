// Stand-ins for the Java side of the game's Android plugins, reached through AndroidJavaClass by
// their Java class names: com.lorronex.tools.TimeUtils and LinkApp, com.lorronex.signin2's
// FacebookHelpers and GoogleHelpers (sign-in always succeeds; pay always answers unpaid), and
// com.unity3d.player.UnityPlayer. Answers reach the game as the engine's UnitySendMessage does.
using System;
using UnityEngine;

namespace com.lorronex.tools
{
    public static class TimeUtils
    {
        /// <summary>
        /// Seconds since the machine started.
        /// </summary>
        public static long getUptime() { return Environment.TickCount64 / 1000; }

        /// <summary>
        /// Seconds since 1970 by the wall clock.
        /// </summary>
        public static long getTimestamp() { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
    }

    public static class LinkApp
    {
        public static void showGooglePlay(string id) { Debug.Log("LinkApp: store page " + id); }
    }
}

namespace com.lorronex.signin2
{
    public class SignInHelper
    {
        readonly string platform;
        readonly Func<string> objectName;

        internal SignInHelper(string platform, Func<string> objectName)
        {
            this.platform = platform;
            this.objectName = objectName;
        }

        /// <summary>
        /// Sends the answer to the game object named UnityObjectName on the next frame.
        /// </summary>
        protected void Answer(string method, int status, string message)
        {
            string json = "{\"status\":" + status + ",\"message\":\"" + message + "\"}";
            PlayerLoop.Schedule(0, () =>
            {
                var go = GameObject.Find(objectName());
                // A missing object drops the answer silently here, while Unity's UnitySendMessage
                // logs that the object was not found.
                if (go != null) go.SendMessage(method, json);
            });
        }

        protected void Log(string message) { Debug.Log(platform + "Helpers(java): " + message); }

        public void SignIn() { Answer("On" + platform + "SignIn", 0, platform.ToLowerInvariant() + "-player"); }

        public void SignOut() { Answer("On" + platform + "SignOut", 0, platform.ToLowerInvariant() + "-player"); }

        public void Exit() { Answer("On" + platform + "Exit", 0, ""); }

        public string GetChannelId() { return platform.ToLowerInvariant(); }

        public string GetOpenId() { return platform.ToLowerInvariant() + "-player"; }

        public string GetAccessToken() { return string.Empty; }

        public string GetNickname() { return "Player"; }

        public string GetAccountInfo() { return string.Empty; }

        public void SetData(string key, string value) { Log("SetData " + key + " " + value); }
    }

    public class FacebookHelpers : SignInHelper
    {
        public static string UnityObjectName;
        public static FacebookHelpers Instance = new FacebookHelpers();

        FacebookHelpers() : base("Facebook", () => UnityObjectName) { }

        public static void Start() { }

        public void Share(string appUrl, string quote) { Log("Share " + appUrl + " " + quote); }

        public void Invite(string appUrl, string imageUrl) { Log("Invite " + appUrl); }
    }

    public class GoogleHelpers : SignInHelper
    {
        public static string UnityObjectName;
        public static GoogleHelpers Instance = new GoogleHelpers();

        GoogleHelpers() : base("Google", () => UnityObjectName) { }

        public static void Start() { }

        public void Pay(string msg) { Answer("OnGooglePay", 1, "unpaid"); }

        public void PayTest() { Pay(string.Empty); }

        public void Consume(string msg) { Answer("OnGoogleConsume", 1, "unpaid"); }

        public void ConsumeTest() { Consume(string.Empty); }

        public string GetOrderNo() { return string.Empty; }

        public string GetPurchaseData() { return string.Empty; }

        public string GetSignature() { return string.Empty; }

        public string GetCachedPurchaseData() { return string.Empty; }

        public void ShowLeaderboard(string key) { Log("ShowLeaderboard " + key); }

        public void SubmitScore(string key, string value) { Log("SubmitScore " + key + " " + value); }
    }
}

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        /// <summary>
        /// In the engine, currentActivity is the running Android activity; here it is a plain
        /// object whose identifier methods return empty strings.
        /// </summary>
        public static UnityPlayer currentActivity = new UnityPlayer();

        public string GetIMEI() { return string.Empty; }

        public string GetAdsInfo() { return string.Empty; }
    }
}
