/*
 * Drives the level label, the experience bar and the running-ship counter from the player proxy.
 * The bar width is totalW, the width captured at construction, scaled by exp divided by the exp
 * the current level requires.
 */
using utils;
using UnityEngine.UI;
using DG.Tweening;
using managers;
using UnityEngine.EventSystems;
using UnityEngine;

namespace game.ui
{
    public class ExpBarUI
    {
        private Text lvTxt;
        private Text addTxt;
        private RectTransform exp;
        private float totalW;
        private ParticleSystem fullEft;
        public ExpBarUI(Text lvTxt, RectTransform expT, Text addTxt,ParticleSystem eft)
        {
            this.addTxt = addTxt;
            this.lvTxt = lvTxt;
            this.exp = expT;
            this.fullEft = eft;
            totalW = exp.sizeDelta.x;
        }
        public void Init()
        {
            lvTxt.text = Proxies.player.vo.lv.ToString();
            int upExpNum = Proxies.data.lv.GetUpExp(Proxies.player.vo.lv);
            exp.sizeDelta = new UnityEngine.Vector2( totalW * Proxies.player.vo.exp / upExpNum, exp.sizeDelta.y);
            UpdateRunning();
        }
        public void UpdateLv()
        {
            lvTxt.text = Proxies.player.vo.lv.ToString();
            UpdateRunning();
        }
        /// <summary>
        /// Animates the bar rather than setting it directly, and a ratio of 1 or more is drawn as
        /// an empty bar. Example: with totalW 400 and exp 50 of 200, the width tweens to 100.
        /// </summary>
        public void UpdateExp()
        {
            int upExpNum = Proxies.data.lv.GetUpExp(Proxies.player.vo.lv);
            float w = (Proxies.player.vo.exp * 1f / upExpNum);
            if (w >= 1) w = 0;
            UnityEngine.Vector2 to = new UnityEngine.Vector2(totalW * w, exp.sizeDelta.y);
            exp.DOSizeDelta(to, 1f).SetEase(Ease.OutExpo);
        }
        /// <summary>
        /// When running ships fill every running seat, the label shows the full bonus as a
        /// percentage and the effect plays; for example, fullPlus 0.2 gives "+20%". Otherwise the
        /// label shows ships over seats, such as "3/5".
        /// </summary>
        public void UpdateRunning()
        {
            int seatsNum = Proxies.player.GetRunningSeats();
            int shipNum = Proxies.player.GetRunningShipNum();
            if(seatsNum <= shipNum)
            {
                addTxt.text = "+" + UnityEngine.Mathf.RoundToInt(Proxies.data.varData.fullPlus*100)+"%";
                fullEft.Play(true);
            }
            else
            {
                addTxt.text = shipNum  + "/" + seatsNum;
                fullEft.Stop(true);
            }
        }
    }
}
