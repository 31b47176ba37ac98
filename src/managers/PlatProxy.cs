/*
 * Owns the Facebook and Google helpers and sends sign-in, sign-out, analytics and leaderboard
 * calls to them. Init must run first. It creates one persistent GameObject per helper, connects
 * both helpers to the same sign-in and sign-out handlers, and subscribes to the player's
 * tutorial-end and level-up events. SetSignPlat remembers the requested platform and starts
 * sign-in. A successful result stores that platform on the player record, and that stored value
 * later decides which helper gets analytics and sign-out. Results go out as PlatEvent dispatches.
 */
using UnityEngine;
using com.jallevia.events;
using managers.events;
using plat;

namespace managers
{
    public class PlatProxy : EventDispatcher
    {
        private FacebookHelpers facebook;
        private GoogleHelpers google;
        /// <summary>
        /// Platform requested by the latest SetSignPlat; it is copied to the player record only
        /// when sign-in succeeds.
        /// </summary>
        private string currPlat;
        /// <summary>
        /// Leaderboard id shared by ShowRank and SubmitScore.
        /// </summary>
        private const string rankKey = "highscores";

        public PlatProxy()
        {

        }

        public void Init()
        {
            GameObject obj = new GameObject("facebook");
            GameObject.DontDestroyOnLoad(obj);
            facebook = obj.AddComponent<FacebookHelpers>();
            facebook.onSignIn = OnSignIn;
            facebook.onSignOut = OnSignOut;
            obj = new GameObject("google");
            GameObject.DontDestroyOnLoad(obj);
            google = obj.AddComponent<GoogleHelpers>();
            google.onSignIn = OnSignIn;
            google.onSignOut = OnSignOut;
            Proxies.player.AddEventListener(PlayerEvent.NEWBIE_END, NewbieEnd);
            Proxies.player.AddEventListener(PlayerEvent.UPDATE_LV, UpdateLv);
        }

        public void SetSignPlat(string plat)
        {
            currPlat = plat;
            SignIn();
        }

        /// <summary>
        /// Any signPlat other than the Facebook value, null included, goes to the Google helper.
        /// </summary>
        private void NewbieEnd(com.jallevia.events.Event e)
        {
            if (Proxies.player.vo.signPlat == PlatPlugins.signFacebook)
            {
                facebook.SetData("tutorialcompletes", 1);
            }
            else
            {
                google.LogCompletedTutorial(Proxies.player.vo.lv);
            }
        }

        private void UpdateLv(com.jallevia.events.Event e)
        {
            if (Proxies.player.vo.signPlat == PlatPlugins.signFacebook)
            {
                facebook.SetData("levelup", Proxies.player.vo.lv);
            }
            else
            {
                google.LogAchievedLevel(Proxies.player.vo.lv);
            }
        }
        /// <summary>
        /// Failed results are ignored: signPlat stays as it was and no event is sent.
        /// </summary>
        void OnSignIn(SharedInfo info)
        {
            if (info.status == SharedStatus.SUCCESS)
            {
                Proxies.player.vo.signPlat = currPlat;
                Debug.Log("signPlat:" + currPlat);
                DispatchEvent(PlatEvent.ON_SIGN_IN);
            }
        }

        /// <summary>
        /// The old platform is read before signPlat is cleared, so listeners still receive it in
        /// outPlat.
        /// </summary>
        void OnSignOut(SharedInfo info)
        {
            if (info.status == SharedStatus.SUCCESS)
            {
                var plat = Proxies.player.vo.signPlat;
                Proxies.player.vo.signPlat = null;
                var ev = new PlatEvent(PlatEvent.ON_SIGN_OUT);
                ev.outPlat = plat;
                DispatchEvent(ev);
            }
        }
        public void ShowSignin()
        {
            DispatchEvent(PlatEvent.SHOW_SIGNIN);
        }

        void SignIn()
        {
            if (currPlat == PlatPlugins.signFacebook)
            {
                Debug.Log("facebook.SignIn()");
                facebook.SignIn();
            }
            else
            {
                Debug.Log("google.SignIn()");
                google.SignIn();
            }
        }

        /// <summary>
        /// Uses the stored signPlat, not currPlat, so the sign-out goes to the platform that
        /// actually signed in.
        /// </summary>
        public void SignOut()
        {
            if (Proxies.player.vo.signPlat == PlatPlugins.signFacebook)
            {
                Debug.Log("facebook.SignOut()");
                facebook.SignOut();
            }
            else
            {
                Debug.Log("google.SignOut()");
                google.SignOut();
            }
        }

        public void ShowRank()
        {
            google.ShowLeaderboard(rankKey);
            Debug.Log("请求排行");
        }

        /// <summary>
        /// The score is passed to the Google helper as its decimal string.
        /// </summary>
        public void SubmitScore(long m)
        {
            google.SubmitScore(rankKey, m.ToString());
            Debug.Log("提交分数");
        }

        /// <summary>
        /// Posts the given text through the Facebook helper together with a fixed store link.
        /// </summary>
        public void Share(string shareStr)
        {
            Debug.Log(shareStr);
            facebook.Share("https://play.google.com/store/apps/details?id=com.example.shipgame", shareStr);
        }
    }
}
