/*
 * Speed-boost button with a countdown. A click calls the action given to the constructor.
 * SpeedFast switches to the countdown look, disables the button, stops its animation at the start
 * and starts an XTimer that writes the player's remaining boost time as m:ss. SpeedNormal reverses
 * each of these steps and stops the timer.
 */
using DG.Tweening;
using framework.gui;
using framework.utils;
using managers;
using System;
using UnityEngine;
using UnityEngine.UI;
using utils;

namespace game.ui
{
    public class SpdBtnUI
    {
        private Action clickAct;
        private Transform transform;
        private Text txt;
        private Transform cdBg;
        private XTimer timer;
        private Button btn;
        private Transform videoBar;
        private DOTweenAnimation btnAni;

        public SpdBtnUI(Transform btnT,Text text,Action act)
        {
            clickAct = act;
            this.transform = btnT;
            btn = transform.GetChild<Button>("btn");
            btn.onClick.AddListener(Clickbtn);
            btnAni = btn.GetComponent<DOTweenAnimation>();
            videoBar = btn.transform.Find("video");
            cdBg = this.transform.Find("cdBg");
            this.txt = text;
            MonoFrameObject mono = this.transform.gameObject.AddComponent<MonoFrameObject>();
            // OnTimer runs on each XTimer tick, driven by the MonoFrameObject added to the
            // button's object.
            timer = new XTimer(mono, 1000,OnTimer, false);
        }
    

        private void Clickbtn()
        {
            clickAct();
        }

        public void SpeedFast()
        {
            cdBg.gameObject.SetActive(true);
            txt.gameObject.SetActive(true);
            videoBar.gameObject.SetActive(false);
            btn.interactable = false;
            // DORestart then DOPause rewinds the button animation and holds it at its start while
            // the boost runs.
            btnAni.DORestart(false);
            btnAni.DOPause();

            // One direct call fills in the text right away instead of waiting for the first tick.
            OnTimer();
            timer.Start();
        }

        public void SpeedNormal()
        {
            cdBg.gameObject.SetActive(false);
            txt.gameObject.SetActive(false);
            videoBar.gameObject.SetActive(true);
            btn.interactable = true;
            btnAni.DORestart(false);
            btnAni.DOPlay();
            timer.Stop();
        }

        private void OnTimer()
        {
            int second = Proxies.player.GetFastLeftSeconds();
            // A negative remaining time is shown as 0:00.
            if (second <= 0)
            {
                second = 0;
            }
            txt.text = mmss(second);
        }

        /// <summary>
        /// Minutes are unpadded and seconds always have two digits: 125 gives "2:05", and 3600
        /// gives "60:00".
        /// </summary>
        public static string mmss(int second)
        {
            String minute = string.Format("{0:0}", Mathf.FloorToInt(second / 60f));
            String ss = string.Format("{0:00}", second % 60);
            return minute + ":" + ss;
        }
        public void SetActive(bool bl)
        {
            // The countdown text is a separate object, so it is toggled together with the button.
            transform.gameObject.SetActive(bl);
            txt.gameObject.SetActive(bl);
        }

       
    }
}
