/*
 * New-ship popup with two modes. ShowUnlock shows the newly unlocked top ship with only the
 * confirm button. ShowAdUp shows a ship beside the one below it and offers a free upgrade through
 * a rewarded ad. The ad listener is added once in the constructor; an upgrade reward applies AdUp
 * to the ship from the last ShowAdUp and closes the panel.
 */
using component;
using framwork;
using framwork.cc;
using managers;
using managers.events;
using param;
using UnityEngine;
using UnityEngine.UI;
using plat;
using utils;
using Event = com.jallevia.events.Event;

namespace game.ui.panels
{
    public class NewShipUI
    {
        private Image shipImg;
        private Image ship2Img;
        private LocalTextFiled nameTxt;
        private Button closeBtn;
        private Transform transform;
        private Button btn1;
        private Button btn2;
        /// <summary>
        /// Ship sn chosen by the last ShowAdUp; closing does not reset it.
        /// </summary>
        private int adUpShip;

        // 分享
        private Text shardTxt;
        private Button shardBtn;
        public NewShipUI(Transform transform)
        {
            this.transform = transform;
            shipImg = transform.GetChild<Image>("ship");
            ship2Img = transform.GetChild<Image>("ship2");
            nameTxt = transform.Find("nameTxt").gameObject.AddComponent<LocalTextFiled>();

            closeBtn = transform.GetChild<Button>("closeBtn");
            closeBtn.onClick.AddListener(ClickClose);

            this.btn1 = transform.GetChild<Button>("btn1");
            this.btn2 = transform.GetChild<Button>("btn2");
            LocalTextFiled txt = btn2.transform.Find("txt").gameObject.AddComponent<LocalTextFiled>();
            txt.SetText("免费升级");
            btn1.onClick.AddListener(ClickBtn1);
            btn2.onClick.AddListener(ClickBtn2);
            Proxies.ads.AddEventListener(AdsEvent.REWARDED, Rewarded);

            shardTxt = transform.GetChild<Text>("shardTxt");
            shardBtn = transform.GetChild<Button>("shardBtn");
            shardBtn.onClick.AddListener(ClickShare);
            shardTxt.gameObject.AddComponent<LocalTextFiled>().SetText("分享");
        }

        private void ClickShare()
        {
            Proxies.plat.Share(C.c("我又成功解锁一只新船！"));
        }

        // 直接解锁一个船，显示按钮
        public void ShowUnlock()
        {
            // Sharing is offered only in unlock mode and only for Facebook sign-in.
            bool showShare = Proxies.player.vo.signPlat == PlatPlugins.signFacebook;
            shardBtn.gameObject.SetActive(showShare);
            shardTxt.gameObject.SetActive(showShare);
            // The ship shown is the player's maxComboShipId.
            var ship = Proxies.data.ship.GetShip(Proxies.player.vo.maxComboShipId);
            // Instantiate makes a new sprite copy for the image each time the panel opens.
            shipImg.sprite = GameObject.Instantiate(ship.res);
            transform.gameObject.SetActive(true);
            ship2Img.gameObject.SetActive(false);
            btn1.gameObject.SetActive(true);
            btn2.gameObject.SetActive(false);
            // No close button in this mode; btn1 is the only way out.
            closeBtn.gameObject.SetActive(false);
            nameTxt.SetText("解锁新船");
        }

        // 广告升级显示下一级的
        public void ShowAdUp(int shipsn)
        {
            shardBtn.gameObject.SetActive(false);
            shardTxt.gameObject.SetActive(false);
            adUpShip = shipsn;
            Ship ship = Proxies.data.ship.GetShip(shipsn);
            shipImg.sprite = GameObject.Instantiate(ship.res);
            // Needs a valid ship at shipsn - 1 for the second image; shipImg shows shipsn itself.
            Ship ship2 = Proxies.data.ship.GetShip(shipsn - 1);
            ship2Img.sprite = GameObject.Instantiate(ship2.res);
            ship2Img.gameObject.SetActive(true);
            transform.gameObject.SetActive(true);
            btn1.gameObject.SetActive(false);
            btn2.gameObject.SetActive(true);
            closeBtn.gameObject.SetActive(true);
            nameTxt.SetText("免费升级");
        }

        private void ClickBtn1()
        {
            ClickClose();
        }

        private void ClickBtn2()
        {
            // The upgrade itself happens in Rewarded once the ad reports an UPSHIP reward.
            Proxies.ads.ShowRewardAd(AwardType.UPSHIP);
        }

        private void Rewarded(Event e)
        {
            AdsEvent evt = e as AdsEvent;
            // Other reward types are ignored.
            if (evt.awardType == AwardType.UPSHIP)
            {
                Proxies.player.AdUp(adUpShip);
                ClickClose();
            }
        }

        private void ClickClose()
        {
            // Only hides the panel; the ad listener stays registered.
            transform.gameObject.SetActive(false);
        }
    }
}
