/*
 * Level-up popup that shows a seat unlock, a running-ship count, or a money award. Show picks
 * which parts to display and hides the new box's image. ClickClose pays the money award if it was
 * chosen and plays the seat unlock animation, which shows that image again.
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

namespace game.ui.panels
{
    /// <summary>
    /// 玩家升级弹窗
    /// </summary>
    public class LvUpUI
    {
        private Transform transform;
        // 名字
        private LocalTextFiled nameTxt;

        // g 船位提示
        private Transform seat;
        // g超过船上限提示
        private Transform ship;

        // g红色提示 获得奖励，但是没有可用空位
        private Transform money;

        private ShipFactoryBox openBox;
        private Text numTxt;
        private Text moneyTxt;

        // 给钱
        private bool useMoney;

        private Text shardTxt;
        private Button shardBtn;
        public LvUpUI(Transform transform)
        {
            this.transform = transform;
            transform.GetChild<Button>("btn").onClick.AddListener(ClickClose);
            nameTxt = transform.Find("nameTxt").gameObject.AddComponent<LocalTextFiled>();
            seat = transform.Find("group/seat");
            ship = transform.Find("group/ship");
            money = transform.Find("money");
            moneyTxt = money.GetChild<Text>("moneyTxt");

            numTxt = ship.GetChild<Text>("numTxt");

            shardTxt = transform.GetChild<Text>("shardTxt");
            shardBtn = transform.GetChild<Button>("shardBtn");
            shardBtn.onClick.AddListener(ClickShare);
            shardTxt.gameObject.AddComponent<LocalTextFiled>().SetText("分享");
        }

        private void ClickShare()
        {
            Proxies.plat.Share(C.c("成功升级解锁船位，赚钱更快了！"));
        }

        public void Show(ShipFactoryBox openBox)
        {
            // The share button and label appear only for players signed in through Facebook.
            bool showShare = Proxies.player.vo.signPlat == PlatPlugins.signFacebook;
            shardBtn.gameObject.SetActive(showShare);
            shardTxt.gameObject.SetActive(showShare);
            this.openBox = openBox;
            if (openBox != null)
            {
                // Hidden until the unlock animation finishes after close.
                openBox.img.gameObject.SetActive(false);
            }
            bool showSeat = false;
            bool showShip = false;
            // A seat is shown only when a box was opened by this level.
            if (openBox != null)
            {
                showSeat = true;
            }
            int runNum = Proxies.player.GetRunningSeats();

            // The ship part shows while the running seat count is below the level's runShipMax;
            // the seat and ship parts can both show.
            if (runNum < Proxies.data.lv.runShipMax)
            {
                showShip = true;
            }

            // Money is the fallback: it is paid only when neither a seat nor the ship part is
            // shown.
            this.useMoney = !showSeat && !showShip;
            if (useMoney)
            {
                Value moneyAward = Proxies.player.GetUpAward(Proxies.player.vo.lv);
                moneyTxt.text = moneyAward.ToString();
            }

            this.money.gameObject.SetActive(useMoney);
            this.seat.gameObject.SetActive(showSeat);
            this.ship.gameObject.SetActive(showShip);
            nameTxt.SetText("等级提升");
            transform.gameObject.SetActive(true);
            if (showShip)
            {
                // Shows running ships over seats, such as 3/5.
                numTxt.text = Proxies.player.GetRunningShipNum() + "/" + Proxies.player.GetRunningSeats();
            }
        }

        private void ClickClose()
        {
            if (useMoney)
            {
                // The award is recomputed from the current level at close time rather than kept
                // from Show.
                Value moneyAward = Proxies.player.GetUpAward(Proxies.player.vo.lv);
                Proxies.player.AddMoney(moneyAward);
            }

            transform.gameObject.SetActive(false);
            if (openBox != null)
            {
                // 显示开锁
                new AddSeatsAni(openBox);
                // Cleared so that a later close without a new box does not replay the animation.
                openBox = null;
            }
        }
    }
}
