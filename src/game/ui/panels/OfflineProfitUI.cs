/*
 * Offline earnings popup: Show stores the amount, closing pays it once, and a rewarded ad for
 * offline earnings pays double and then closes. addV holds the unpaid amount, and setting it to 0
 * marks it paid.
 */
using component;
using framework;
using framwork.cc;
using managers;
using managers.events;
using utils;
using UnityEngine;
using UnityEngine.UI;
using Event = com.jallevia.events.Event;

namespace game.ui.panels
{
    /// <summary>
    /// 离线收益
    /// </summary>
    public class OfflineProfitUI
    {
        private Transform transform;
        private Text moneyTxt;
        private Text nameTxt;
        private Value addV;
        public OfflineProfitUI(Transform transform)
        {
            this.transform = transform;
            moneyTxt = transform.GetChild<Text>("moneyTxt");
            nameTxt = transform.GetChild<Text>("nameTxt");
            transform.GetChild<Button>("closeBtn").onClick.AddListener(ClickClose);
            LocalTextFiled ltf = nameTxt.gameObject.AddComponent<LocalTextFiled>();
            ltf.SetText("离线收益");

            transform.GetChild<Button>("btn2").onClick.AddListener(ClickDouble);
            // Registered once for the panel's life; only OFFLINE rewards act.
            Proxies.ads.AddEventListener(AdsEvent.REWARDED, Rewarded);
        }

        public void Show(Value v)
        {
            addV = v;
            moneyTxt.text = v.ToString();
            transform.gameObject.SetActive(true);
        }

        private void Close()
        {
            // Zeroing here means any later close or reward pays nothing until the next Show.
            addV = 0;
            transform.gameObject.SetActive(false);
        }

        private void ClickClose()
        {
            // Skips paying when nothing is owed, for example after the ad reward already paid.
            if (addV > 0)
            {
                Proxies.player.AddMoney(addV);
            }
            Close();
        }

        private void Rewarded(Event e)
        {
            AdsEvent evt = e as AdsEvent;
            if (evt.awardType == AwardType.OFFLINE)
            {
                if (addV > 0)
                {
                    // Watching the ad pays double instead of the normal amount, never both,
                    // because addV is zeroed once paid.
                    Proxies.player.AddMoney(addV * 2);
                    addV = 0;
                }
                // Close runs later through Core.CallLater rather than inside the reward event.
                Core.CallLater(Close);
            }
        }

        private void ClickDouble()
        {
            Proxies.ads.ShowRewardAd(AwardType.OFFLINE);
        }
    }
}
