/*
 * One entry in the ship shop. The constructor wires up sprites, texts and buttons. ShowLock then
 * switches between a locked preview and a purchasable state. For the ship currently on sale,
 * ShowAd works out a discounted price, which ShowAdPrice displays once the ad has been watched.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using utils;

namespace game.ui.mall
{
	public class MallItem
	{
		private Image shipFace;
		private Image lockFace;
		public param.Ship ship;
		private Transform lockBtn;
		private Button buyBtn;
		private Text lvTxt;
		private Text moneyTxt;
		private Text adTxt;
		private Button adBtn;
		private Image lv;
		private utils.Value price;

		public MallItem(Transform group,Transform txtT,Transform shipT,param.Ship ship)
		{
			shipFace = UnityUtils.GetChild<Image>(shipT, "ship");
			lv = UnityUtils.GetChild<Image>(shipT, "lv");
			lockFace = UnityUtils.GetChild<Image>(shipT, "shipLock");
			lvTxt = UnityUtils.GetChild<Text>(txtT, "lvTxt");
			moneyTxt = UnityUtils.GetChild<Text>(txtT, "moneyTxt");
			adTxt = UnityUtils.GetChild<Text>(txtT, "adTxt");

			shipFace.sprite = GameObject.Instantiate(ship.res);

			// The locked preview shows the ship that GetShipByBuyId returns for this id, with that
			// ship's id as text. When there is no such ship, the last ship in the list is shown
			// with "?".
			param.Ship buyShip = managers.Proxies.data.ship.GetShipByBuyId(ship.id);
			if (buyShip != null)
			{
				lockFace.sprite = GameObject.Instantiate(buyShip.res);
				lvTxt.text = buyShip.id.ToString();
			}
			else
			{
				lockFace.sprite = GameObject.Instantiate(managers.Proxies.data.ship.shipList[managers.Proxies.data.ship.shipList.Count-1].res);
				lvTxt.text = "?";
			}
			Sprite[] sprites = Resources.LoadAll<Sprite>("ship");
			// The sprite name pads the id to two digits, so id 7 looks for "shipNO_07". If no
			// sprite matches, lv.sprite becomes null.
			Sprite sp = sprites.FirstOrDefault(sprite => sprite.name == ("shipNO_"+ship.id.ToString("00")));
			lv.sprite = sp;

			lockBtn = group.Find("lockBtn");
			buyBtn = UnityUtils.GetChild<Button>(group, "buyBtn");
			adBtn = UnityUtils.GetChild<Button>(group, "adBtn");
			buyBtn.onClick.AddListener(ClickBuy);
			adBtn.onClick.AddListener(ClickAd);
			adTxt.gameObject.SetActive(false);
			adBtn.gameObject.SetActive(false);
			this.ship = ship;
		}

		public void ShowLock(int unLockId)
		{
			// Ship ids above maxComboShipId are tinted black; the rest are shown in white.
			shipFace.color = ship.id <= managers.Proxies.player.vo.maxComboShipId ? Color.white : Color.black;
			if (ship.id <= unLockId)
			{
				buyBtn.gameObject.SetActive(true);
				moneyTxt.gameObject.SetActive(true);
				lockFace.gameObject.SetActive(false);
				lockBtn.gameObject.SetActive(false);
				lvTxt.gameObject.SetActive(false);
				lockBtn.gameObject.SetActive(false);
				if (ship.id == managers.Proxies.player.vo.onSaleShip)
				{
                    ShowAd();
				}
				else
				{
					RefreshMoney();
					adBtn.gameObject.SetActive(false);
					adTxt.gameObject.SetActive(false);
				}
			}
			else
			{
				buyBtn.gameObject.SetActive(false);
				moneyTxt.gameObject.SetActive(false);
				lockFace.gameObject.SetActive(true);
				lockBtn.gameObject.SetActive(true);
				lvTxt.gameObject.SetActive(true);
				lockBtn.gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// The discount comes from onSaleRandomNum: below 20 gives 50% off, 20 to 49 gives 80% off,
		/// and 50 or more makes the ship free. Example: a price of 1000 with number 30 gives z 0.8
		/// and a price of 200. The price is only shown if the ad was already watched; otherwise the
		/// ad button and label appear.
		/// </summary>
		public void ShowAd()
		{
			int x = managers.Proxies.player.vo.onSaleRandomNum;
			float z;
			if (x < 20)
			{
				z = 0.5f;
				adTxt.text = "-50%";
			}
			else if (x < 50)
			{
				z = 0.8f;
				adTxt.text = "-80%";
			}
			else
			{
				z = 1f;
				adTxt.text = "FREE!";
			}
			price = managers.Proxies.player.GetShipPrice(ship.id);
			price = price * (1 - z) / 1;
			if (managers.Proxies.player.vo.onSaleAdWatched)
			{
				ShowAdPrice();
			}
			else
			{
				adBtn.gameObject.SetActive(true);
				adTxt.gameObject.SetActive(true);
			}
		}

		private void ClickAd()
		{
			//看广告打折
			managers.Proxies.ads.ShowRewardAd(managers.AwardType.ONSALE);
		}

		/// <summary>
		/// Uses the price stored by ShowAd, so ShowAd must have run for this item first.
		/// </summary>
		public void ShowAdPrice()
		{
			moneyTxt.text = framework.utils.Style.SetColor(price.ToString(), "#EC0000");
			adBtn.gameObject.SetActive(false);
			adTxt.gameObject.SetActive(false);
		}

		private void ClickBuy()
		{
			bool x = managers.Proxies.player.BuyShip(ship.id);
			if (x)
			{
				RefreshMoney();
			}
		}

		public void RefreshMoney()
		{
			moneyTxt.text = managers.Proxies.player.GetShipPrice(ship.id).ToString();
		}
	}
}
