/*
 * Builds the shop list once from one template row and keeps it up to date while shown. The
 * constructor clones the row's three parts for each ship and grows the scroll content to fit. Show
 * subscribes to ad rewards and money changes and refreshes lock states; Close removes those
 * listeners, so each Show needs a matching Close.
 */
using component;
using framwork;
using framwork.cc;
using managers;
using managers.events;
using param;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using utils;
using Event = com.jallevia.events.Event;

namespace game.ui.mall
{
    /// <summary>
    /// 商城
    /// </summary>
    public class MallUI
    {
        private Transform transform;

        private List<MallItem> itemList;

        /// <summary>
        /// Vertical spacing in pixels between rows.
        /// </summary>
        private const int spY = 237;
        private RectTransform contentRect;

        private Text moneyTxt;

        public MallUI(Transform transform)
        {
            this.transform = transform;
            UnityUtils.GetChild<Button>(transform, "closeBtn").onClick.AddListener(Close);
            moneyTxt = UnityUtils.GetChild<Text>(transform, "moneyTxt");

            this.contentRect = UnityUtils.GetChild<RectTransform>(transform, "shipGroup/view/content");
            // The first child of each of the three groups is the row for the first ship and also
            // the template for the rest.
            RectTransform left1Rect = contentRect.Find("group").GetChild(0).GetComponent<RectTransform>();
            RectTransform left2Rect = contentRect.Find("txtGroup").GetChild(0).GetComponent<RectTransform>();
            RectTransform right1Rect = contentRect.Find("shipGroup").GetChild(0).GetComponent<RectTransform>();

            int shipUnLockSn = Proxies.player.GetUnLockShipId();
            int shipsCount = Proxies.data.ship.shipList.Count;
            itemList = new List<MallItem>(shipsCount);
            MallItem item = new MallItem(left1Rect, left2Rect, right1Rect, Proxies.data.ship.shipList[0]);
            item.ShowLock(shipUnLockSn);
            itemList.Add(item);
            // Starts at 1 because the first ship uses the template row itself.
            for (int i = itemList.Count; i < shipsCount; i++)
            {
                var l1 = GameObject.Instantiate<RectTransform>(left1Rect, left1Rect.parent);
                var l2 = GameObject.Instantiate<RectTransform>(left2Rect, left2Rect.parent);
                var r1 = GameObject.Instantiate<RectTransform>(right1Rect, right1Rect.parent);
                // Row i moves down by spY * i, so the third ship (i = 2) sits 474 pixels below the
                // template.
                l1.anchoredPosition = utils.UnityUtils.Offset(l1.anchoredPosition, 0, spY * -i);
                l2.anchoredPosition = utils.UnityUtils.Offset(l2.anchoredPosition, 0, spY * -i);
                r1.anchoredPosition = utils.UnityUtils.Offset(r1.anchoredPosition, 0, spY * -i);
                item = new MallItem(l1, l2, r1, Proxies.data.ship.shipList[i]);
                item.ShowLock(shipUnLockSn);
                itemList.Add(item);
            }

            // Adds the full height of all rows to the content's existing height so the list
            // scrolls down to the last ship.
            contentRect.sizeDelta = UnityUtils.Offset(contentRect.sizeDelta, 0, shipsCount * spY);
        }

        public void Show()
        {
            Proxies.ads.AddEventListener(AdsEvent.REWARDED, Rewarded);
            // Sale data is updated before the items refresh.
            Proxies.player.UpdateOnSale();
            Proxies.sound.ShowSound(SoundType.window);
            this.transform.gameObject.SetActive(true);
            RefreshItems();
            Proxies.player.AddEventListener(PlayerEvent.UPDATE_MONEY, UpdateMoney);
            moneyTxt.text = Proxies.player.money.ToString();
        }

        private void UpdateMoney(Event obj)
        {
            moneyTxt.text = Proxies.player.money.ToString();
        }

        private void RefreshItems()
        {
            // Every item compares itself against the same unlocked ship id, read fresh on each
            // Show.
            int shipUnLockSn = Proxies.player.GetUnLockShipId();
            foreach (var o in itemList)
            {
                o.ShowLock(shipUnLockSn);
            }
        }

        private void Rewarded(Event e)
        {
            AdsEvent evt = e as AdsEvent;
            // Only the on-sale reward matters here; the first item whose ship id matches the
            // player's on-sale ship switches to its ad price.
            if (evt.awardType == AwardType.ONSALE)
            {
                foreach (var item in itemList)
                {
                    if (item.ship.id == Proxies.player.vo.onSaleShip)
                    {
                        item.ShowAdPrice();
                        break;
                    }
                }
            }
        }

        public void Close()
        {
            Proxies.ads.RemoveEventListener(AdsEvent.REWARDED, Rewarded);
            Proxies.player.RemoveEventListener(PlayerEvent.UPDATE_MONEY, UpdateMoney);
            this.transform.gameObject.SetActive(false);
        }
    }
}
