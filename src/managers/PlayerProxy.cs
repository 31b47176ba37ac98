/*
 * Keeps the player's saved game state in vo and a working money balance, and drives all ship
 * actions: buying, merging, moving, sending to sea, recycling and gifting. Every change is
 * announced as a PlayerEvent or AlertEvent through the inherited dispatcher so UI listeners can
 * react. Init must run after Proxies.service and Proxies.data are ready, because it loads vo from
 * the service and reads timings from data. Prices, seat limits and profits are derived from vo and
 * data tables on each call rather than cached. A persistent frame object drives a one-minute save
 * timer and the speed-boost timer.
 */
using UnityEngine;
using com.jallevia.events;
using System.Collections.Generic;
using managers;
using utils;
using managers.protobufvo;
using System;
using game.ui;
using game.events;
using managers.events;
using param;
using framework;
using framwork.cc;
using framework.utils;
using framework.gui;

namespace managers
{
	/// <summary>
	/// 玩家数据
	/// </summary>
	public class PlayerProxy : EventDispatcher
	{
		/// <summary>
		/// Persisted game state loaded in Init; almost every method reads or changes it, and
		/// SaveData writes it back.
		/// </summary>
		public PlayGame vo;
		/// <summary>
		/// Working balance; Init copies it out of vo.value and vo.exponent and SaveData copies it
		/// back, so vo's money fields lag behind until the next save.
		/// </summary>
		public Value money;
		//速度最终时间计时器
		XTimer spdTimer;
		MonoFrameObject frame;
		/// <summary>
		/// Alternates between the two merge sounds in Merge; it starts null, so the first merge
		/// plays merge1.
		/// </summary>
		private string megerSound;
		public PlayerProxy ()
		{
		}

		/// <summary>
		/// IsNewbie stays true while vo.newbieStep is 5 or less, so steps 0 through 5 count as
		/// tutorial.
		/// </summary>
		private int maxNewbieStep = 5;

		/// <summary>
		/// Gift and ad schedules start here only for players past the tutorial; for newbies
		/// NewbieEnd starts them instead.
		/// </summary>
		public void Init()
		{
			vo = Proxies.service.Load ();
			money=new Value();
			money.value= vo.value;
			money.coreExponent = vo.exponent;
			//存储定时器
			GameObject obj = new GameObject("playerProxy");
			// The host object survives scene loads so the save timer (60000 ms) and the speed
			// timer keep ticking across scenes.
			GameObject.DontDestroyOnLoad(obj);
			frame=obj.AddComponent<MonoFrameObject>();
			XTimer timer = new XTimer(frame,1000 * 60,OnSaveTimer);
			timer.Start ();
			//加速定时器
			spdTimer = new XTimer(frame,Proxies.data.varData.fastTime*1000,OnSpdEnd);
			if (!IsNewbie()) {
				BeginGive();
				BeginAds ();
			}
			Proxies.ads.AddEventListener (AdsEvent.REWARDED, Rewarded);
		}

		/// <summary>
		/// Marks the sale ad as watched, which BuyShip requires before it applies the sale
		/// discount.
		/// </summary>
		private void Rewarded(com.jallevia.events.Event e)
		{
			AdsEvent ads =e as AdsEvent;
			if (ads.awardType == AwardType.ONSALE) {
				vo.onSaleAdWatched = true;
			}
				
		}

		private void BeginAds()
		{
			Proxies.ads.BeginAds();
		}



		/// <summary>
		/// Schedules the first ship and chest gifts; each callback reschedules itself with a
		/// freshly read interval, so both keep repeating.
		/// </summary>
		private void BeginGive()
		{
			float time = Proxies.data.varData.GetShipAppearTime ();
			Debug.Log (time+"秒后赠送船");
			Core.delay.SetTimeOut (TimeToGiveGift, time);
			time = Proxies.data.varData.GetChestAppearTime ();
			Debug.Log (time+"秒后赠送宝箱");
			Core.delay.SetTimeOut (TimeToGiveChest, time);
		}

		/// <summary>
		/// Restores boost state, e.g. after loading: with 42 seconds left it announces fast speed
		/// and re-arms spdTimer for 42000 ms; with none left it announces normal speed.
		/// </summary>
		public void CheckTime()
		{
			int left = GetFastLeftSeconds ();
			if (left > 0) {
				PlayerEvent e = new PlayerEvent (PlayerEvent.SPD_FAST);
				DispatchEvent (e);
				spdTimer.delay = 1000 * left;
				spdTimer.Restart ();
			}else{
				PlayerEvent e = new PlayerEvent (PlayerEvent.SPD_NORMAL);
				DispatchEvent (e);
			}
		}




		private void TimeToGiveGift()
		{
			GiveGift ();
			float time = Proxies.data.varData.GetShipAppearTime ();
			Debug.Log (time+"秒后赠送船");
			Core.delay.SetTimeOut (TimeToGiveGift, time);
		}

		private void TimeToGiveChest()
		{
			GiveChest ();
			float time = Proxies.data.varData.GetChestAppearTime ();
			Debug.Log (time+"秒后赠送宝箱");
			Core.delay.SetTimeOut (TimeToGiveChest, time);
		}
			
		/// <summary>
		/// 得到离线收益
		/// </summary>
		/// <returns>The offline profit.</returns>
		public Value GetOfflineProfit()
		{
			// Elapsed time is measured from vo.time, which SaveData stamps; absences of 60 seconds
			// or less earn nothing, longer ones pass per-second profit and seconds to the data
			// table's formula.
			Value award = 0;
			//玩家上次离开时间
			DateTime timePast = DateTime.FromFileTime (vo.time);
			DateTime timeNow = Core.timer.Now ();
			Debug.Log (timePast.ToString("T")+"  "+timeNow.ToString("T"));
			//离开时间
			TimeSpan timeSpan= timeNow.Subtract(timePast);
			double leftSeconds = timeSpan.TotalSeconds;
			if (leftSeconds > 60) {
				award = Proxies.data.varData.GetOfflineProfit (GetPerProfit (), leftSeconds);
			}
			return award;
		}

		/// <summary>
		/// 得到最大泊位位置
		/// </summary>
		/// <returns>The seats.</returns>
		public int GetSeats()
		{
			// Berths grow with level and are capped, e.g. lv 3 with seatsAddNum 2 and seatsMax 12
			// gives 5.
			int seat = vo.lv + Proxies.data.lv.seatsAddNum;
			if (seat > Proxies.data.lv.seatsMax) {
				seat = Proxies.data.lv.seatsMax;
			}
			return seat;
		}

		/// <summary>
		/// 得到贸易时出海船只数量
		/// </summary>
		/// <returns>The running seats.</returns>
		public int GetRunningSeats()
		{
			// Same rule as GetSeats but for ships at sea, using runShipAddNum and runShipMax.
			int seat = vo.lv+Proxies.data.lv.runShipAddNum;
			if (seat > Proxies.data.lv.runShipMax) {
				seat = Proxies.data.lv.runShipMax;
			}
			return seat;
		}

		/// <summary>
		/// 得到正在出海贸易的船只数量
		/// </summary>
		/// <returns>The running ship number.</returns>
		public int GetRunningShipNum()
		{
			int num = 0;
			foreach (ShipDetail ship in vo.shipList) {
				if (ship.isRun) {
					num++;
				}
			}
			return num;
		}
			
		/// <summary>
		/// 获取初始船购买价格
		/// </summary>
		/// <returns>The first ship price.</returns>
		public Value GetFirstShipPrice()
		{
			// Price grows geometrically with purchases: base × firstShipMultiply^buys, e.g. 100 ×
			// 1.1² = 121 after two buys.
			return Proxies.data.ship.GetShip (1).buyPrice *Pow(Proxies.data.varData.firstShipMultiply, GetBuyNum (1));
		}

		private Value Pow(float multiply,int num)
		{
			return System.Math.Pow (multiply, num);
		}

		/// <summary>
		/// 获取船只购买价格
		/// </summary>
		/// <returns>The ship price.</returns>
		/// <param name="shipsn">Shipsn.</param>
		public Value GetShipPrice(int shipsn)
		{
			// Ship 1 uses its own multiplier; every other ship scales by bigShipMultiply the same
			// way.
			if (shipsn == 1) {
				return GetFirstShipPrice ();
			}
			return Proxies.data.ship.GetShip(shipsn).buyPrice *Pow(Proxies.data.varData.bigShipMultiply, GetBuyNum (shipsn));
		}

		/// <summary>
		/// 得到船只购买量
		/// </summary>
		/// <returns>The buy number.</returns>
		/// <param name="shipsn">Shipsn.</param>
		public int GetBuyNum(int shipsn)
		{
			// A ship never bought counts 0, so its price is the base price.
			if (vo.buyDict.ContainsKey (shipsn)) {
				return vo.buyDict [shipsn];
			}
			return 0;
		}

		/// <summary>
		/// 增加船
		/// </summary>
		/// <param name="shipsn">Shipsn.</param>
		/// <param name="boxId">Box identifier.</param>
		public ShipDetail AddShip(int shipsn,int boxId)
		{
			// New ships start idle; the caller must pass a box id that is free, since no occupancy
			// check happens here.
			ShipDetail shipData = new ShipDetail ();
			shipData.boxid = boxId;
			shipData.shipsn = shipsn;
			vo.shipList.Add (shipData);
			Save ();
			return shipData;
		}

		/// <summary>
		/// 移除船只
		/// </summary>
		/// <param name="ship">Ship.</param>
		public void RemoveShip(ShipDetail ship)
		{
			vo.shipList.Remove (ship);
			Save ();
		}

		/// <summary>
		/// 增加票子
		/// </summary>
		/// <param name="cost">Cost.</param>
		public void AddMoney(Value cost)
		{
			// Listeners receive UPDATE_MONEY after the balance has changed; money reaches storage
			// only through SaveData.
			money += cost;
			DispatchEvent (PlayerEvent.UPDATE_MONEY);
			Save ();
		}


		/// <summary>
		/// 扣除票子
		/// </summary>
		/// <param name="cost">Cost.</param>
		public void RemoveMoney(Value cost)
		{
			money -= cost;
			DispatchEvent (PlayerEvent.UPDATE_MONEY);
			Save ();
		}

		/// <summary>
		/// 购买船
		/// </summary>
		/// <param name="shipsn">Shipsn.</param>
		public bool BuyShip(int shipsn)
		{
			// Steps run in order: price, sale discount, funds check, free box check, then charge,
			// count, add and announce; a failed check alerts and returns false before anything
			// changes. The discount multiplies by (1 − percentOff), so 0.5 halves the price, 0.8
			// leaves 20% and 1 makes it free.
			Value price = GetShipPrice(shipsn);
			//打折船
			if (shipsn == vo.onSaleShip && vo.onSaleAdWatched) {
				//新的钱=老的钱 * 折扣 / 分母(1)
				price = price * (1f-vo.percentOff)/1;
			}
			if (Proxies.player.money < price) {
				Alert(C.c("钞票不足"));
				return false;
			}
			// Checked after funds but before charging, so a full harbour never costs money.
			int boxid = GetFreeBox ();
			if (boxid < 0) {
				Alert(C.c("已无空闲港口"));
				return false;
			}
			Proxies.player.RemoveMoney (price);
			int num = 0;
			if (vo.buyDict.ContainsKey(shipsn)) {
				num+=vo.buyDict[shipsn];
			}
			// Raising the buy count makes the next purchase of this ship dearer; for ship 1
			// UPDATE_FIRST_PRICE lets the UI show the new price.
			vo.buyDict [shipsn] = num+1;
			ShipDetail shipData = Proxies.player.AddShip (shipsn,boxid);
			PlayerEvent e = new PlayerEvent (PlayerEvent.BUY_SHIP);
			e.ship = shipData;
			e.boxid = boxid;
			DispatchEvent (e);
			if (shipsn == 1) {
				DispatchEvent (PlayerEvent.UPDATE_FIRST_PRICE);
			}
			Proxies.sound.ShowSound (SoundType.buy);
			//购买后打折船重置
			if (shipsn == vo.onSaleShip && vo.onSaleAdWatched) {
				// Ends the sale; stamping onSaleBeginTime starts the cooldown that UpdateOnSale
				// checks with IsInCd.
				vo.onSaleShip = 0;
				vo.onSaleBeginTime = Core.timer.Now().ToFileTimeUtc();
				vo.onSaleAdWatched = false;
			}
			return true;
		}

		/// <summary>
		/// 广告升级船
		/// </summary>
		/// <param name="shipsn">Shipsn.</param>
		public void AdUp(int shipsn)
		{
			// Finds the first idle ship one tier below shipsn, removes it and gifts shipsn
			// instead; the break stops the loop right after the list is modified, and with no idle
			// match nothing happens.
			foreach (ShipDetail ship in vo.shipList) {
				int shipsn1 = shipsn -1;
				if (!ship.isRun && ship.shipsn == shipsn1) {
					RemoveShip (ship);
					PlayerEvent e = new PlayerEvent (PlayerEvent.REMOVE_FROM_BOX);
					e.boxid = ship.boxid;
					e.ship = ship;
					DispatchEvent (e);
					// Runs after removal, so GetFreeBox may hand back the box the removed ship
					// just left.
					GiveGift (shipsn);
					break;
				}
			}
		}

		public void Alert(string str)
		{
			AlertEvent alert = new AlertEvent ("SHOW_ALERT");
			alert.notice = str;
			DispatchEvent (alert);
		}

		/// <summary>
		/// Returns the lowest box index below GetSeats with no ship, or -1; e.g. 4 seats with ships
		/// in 0, 1 and 3 gives 2. Ships at sea keep their boxid, so they still occupy a box.
		/// </summary>
		private int GetFreeBox()
		{
			int num = GetSeats ();
			for (int i = 0; i < num; i++) {
				ShipDetail ship = GetShipByBoxId (i);
				if (ship == null) {
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// 根据位置获取船
		/// </summary>
		/// <returns>The ship by box identifier.</returns>
		/// <param name="boxid">Boxid.</param>
		private ShipDetail GetShipByBoxId(int boxid) 
		{
			foreach (ShipDetail ship  in vo.shipList) {
				if (ship.boxid == boxid) {
					return ship;
				}
			}
			return null;
		}

		/// <summary>
		/// 拖动船只到空格位置
		/// </summary>
		/// <param name="ship">Ship.</param>
		/// <param name="box">Box.</param>
		public void ToBox(ShipDetail ship,ShipFactoryBox box)
		{
			// REMOVE_FROM_BOX carries the old boxid, so it is dispatched before boxid is
			// reassigned; the ship is also taken off its run.
			PlayerEvent e = new PlayerEvent (PlayerEvent.REMOVE_FROM_BOX);
			e.boxid = ship.boxid;
			e.ship = ship;
			DispatchEvent (e);
			e.ship = ship;
			ship.boxid = box.boxId;
			ship.isRun = false;
			e = new PlayerEvent (PlayerEvent.ADD_TO_BOX);
			e.box = box;
			e.ship = ship;
			DispatchEvent (e);
			Save ();
		}

		/// <summary>
		/// 合并两条船只
		/// </summary>
		/// <param name="ship0">Ship0.</param>
		/// <param name="ship1">Ship1.</param>
		/// <param name="box">Box.</param>
		public void Merge(ShipDetail ship0,ShipDetail ship1,ShipFactoryBox box)
		{
			// Both ships leave the list and one ship of the next tier after ship0's is placed in
			// the target box; a new highest tier raises maxComboShipId and shows the unlock notice
			// after 0.6 s.
			RemoveShip (ship0);
			RemoveShip (ship1);
			ShipDetail ship = AddShip (Proxies.data.ship.NextShip(ship0.shipsn),box.boxId);

			if (Proxies.player.vo.maxComboShipId < ship.shipsn) {
				Proxies.player.vo.maxComboShipId = ship.shipsn;
				//延时显示解锁通知
				Core.delay.SetTimeOut (UpLockShip, 0.6f);
			} 
			PlayerEvent e = new PlayerEvent (PlayerEvent.MERGE_SHIP);
			e.box = box;
			e.ship = ship;
			e.ship1 = ship1;
			DispatchEvent (e);
			//加经验
			Core.delay.SetTimeOut (AddExp, 0.6f);
			if (this.megerSound == SoundType.merge1) {
				megerSound = SoundType.merge2;
			}
			else{
				megerSound = SoundType.merge1;
			}
			Proxies.sound.ShowSound (this.megerSound);
			Save ();
		}

		/// <summary>
		/// Besides the sound and event, sends the newly unlocked ship id to the analytics proxy.
		/// </summary>
		private void UpLockShip()
		{
			Proxies.sound.ShowSound (SoundType.upgrade);
			PlayerEvent e = new PlayerEvent (PlayerEvent.UNLOCK_NEW_SHIP);
			DispatchEvent (e);
			Proxies.point.Record (false,0,0,Proxies.player.vo.maxComboShipId);
		}

		/// <summary>
		/// 增加经验
		/// </summary>
		public void AddExp()
		{
			// The loop allows several level-ups from one call, e.g. exp 90 + 20 = 110 with 50
			// needed gives one level and 60 left, then another if the next level needs 55. The
			// same event object is re-dispatched with its type switched to UPDATE_LV.
			vo.exp += Proxies.data.lv.mergeExp;
			int exp = Proxies.data.lv.GetUpExp (vo.lv);
			PlayerEvent e = new PlayerEvent (PlayerEvent.UPDATE_EXP);
			DispatchEvent (e);
			while (vo.exp >= exp) {
				vo.exp-=exp;
				vo.lv++;
				exp = Proxies.data.lv.GetUpExp (vo.lv);
				e.type = PlayerEvent.UPDATE_LV;
				//升级广播
				DispatchEvent (e);
				Proxies.sound.ShowSound (SoundType.upgrade);
			}
		}

		public Value GetUpAward(int lv)
		{
			// Above extraLv the award is per-second profit × extraLvProfit; lower levels get 0.
			if (lv > Proxies.data.lv.extraLv) {
				return GetPerProfit () * Proxies.data.lv.extraLvProfit;
			}
			return 0;
		}

		/// <summary>
		/// 两个位置船只交换
		/// </summary>
		/// <param name="box0">Box0.</param>
		/// <param name="box1">Box1.</param>
		public void ChangeSeat(ShipFactoryBox box0,ShipFactoryBox box1)
		{
			// Both boxes must hold ships; the event lists ship as the one now in box0 and ship1 as
			// the one now in box1.
			box0.ship.boxid = box1.boxId;
			box1.ship.boxid = box0.boxId;
			PlayerEvent e = new PlayerEvent ( PlayerEvent.CHANGE_SEAT );
			e.box = box0;
			e.box1 = box1;
			e.ship = box1.ship;
			e.ship1 = box0.ship;
			DispatchEvent (e);
			Save ();
		}

		/// <summary>
		///出海 
		/// </summary>
		/// <param name="ship">Ship.</param>
		/// <param name="roadid">Roadid.</param>
		public void RunShip(ShipDetail ship,int roadid)
		{
			// Refuses once the number of ships at sea reaches GetRunningSeats.
			if (GetRunningShipNum () >= GetRunningSeats ()) {
				Alert (C.c("贸易数量最大"));
				return;
			}
			ship.isRun = true;
			ship.roadid = roadid;
			PlayerEvent e = new PlayerEvent ( PlayerEvent.BEGIN_RUN );
			e.ship = ship;
			e.roadid = roadid;
			DispatchEvent (e);
			// The same event object is dispatched again as CHANGE_RUN_SHIP so both kinds of
			// listener hear it.
			e.type = PlayerEvent.CHANGE_RUN_SHIP;
			DispatchEvent (e);
			Save ();
		}

		/// <summary>
		/// 返回码头
		/// </summary>
		/// <param name="ship">Ship.</param>
		public void ReturnShip(ShipDetail ship)
		{
			// No capacity check is needed on return; roadid is left as it was.
			ship.isRun = false;
			PlayerEvent e = new PlayerEvent ( PlayerEvent.RETURN_RUN );
			e.ship = ship;
			DispatchEvent (e);
			e.type = PlayerEvent.CHANGE_RUN_SHIP;
			DispatchEvent (e);
			Save ();
		}
			
		/// <summary>
		/// 贸易
		/// </summary>
		/// <param name="ship">Ship.</param>
		public Value Business(ShipDetail ship)
		{
			// A finished trip pays the table profit, plus the fullPlus bonus when every running
			// seat is taken, e.g. 100 with fullPlus 0.5 pays 150.
			Value profit = Proxies.data.varData.GetProfit (ship.shipsn);
			int runSeats = Proxies.player.GetRunningSeats ();
			int runShipNum = Proxies.player.GetRunningShipNum ();
			if (runSeats <= runShipNum) {
				profit = profit+(profit*Proxies.data.varData.fullPlus);
			}
			AddMoney (profit);
			Proxies.sound.ShowSound (SoundType.earn);
			PlayerEvent e = new PlayerEvent (PlayerEvent.BUSINESS_DONE);
			DispatchEvent (e);
			return profit;
		}

		/// <summary>
		///得到每秒收益
		/// </summary>
		/// <returns>The per profit.</returns>
		public Value GetPerProfit()
		{
			// Sums profit ÷ trip time over ships at sea, e.g. 100 per 20 s plus 30 per 10 s gives
			// 8 per second; the full-fleet bonus then applies as in Business, and no ships at sea
			// gives 0.
			int shipNum = 0;
			Value profit = 0;
			foreach (ShipDetail ship in vo.shipList) {
				if (ship.isRun) {
					Value p = Proxies.data.varData.GetProfit (ship.shipsn);
					float time = Proxies.data.varData.GetAllTime (ship.shipsn);
					profit += p / time;
					shipNum++;
				}
			}
			if (shipNum == 0) {
				return 0;
			}
			int runSeats = Proxies.player.GetRunningSeats ();
			if (runSeats <= shipNum) {
				profit = profit+(profit*Proxies.data.varData.fullPlus);
			}
			return profit;
		}


		private void Save()
		{
		}

		private void OnSaveTimer()
		{
			SaveData ();
		}

		/// <summary>
		/// Copies money back into vo and stamps the save time that GetOfflineProfit measures from,
		/// then stores vo and submits money as a score.
		/// </summary>
		public void SaveData()
		{
			vo.value = money.value;
			vo.exponent = money.coreExponent;
			vo.time = Core.timer.Now ().ToFileTimeUtc();
			Proxies.service.Save (vo);
			Proxies.plat.SubmitScore (money.ToLong());
		}

		/// <summary>
		/// 得到可购买的最高价船的sn
		/// </summary>
		/// <returns>The high price ship sn.</returns>
		public int GetHighPriceShip()
		{
			// Among ships whose id does not exceed GetUnLockShipId, picks the one with the highest
			// current price; the strict comparison keeps the first on ties.
			Value highPrice = 0;
			Ship highShip = null;
			int maxBuyShipId = GetUnLockShipId ();
			foreach (Ship ship in Proxies.data.ship.shipList) {
				if (ship.id > maxBuyShipId) {
					continue;
				}
				Value price = GetShipPrice (ship.id);
				if (price > highPrice) {
					highPrice = price;
					highShip = ship;
				}
			}
			return highShip.id;
		}

		/// <summary>
		/// 得到可以购买的船的sn
		/// </summary>
		/// <returns>The un lock ship identifier.</returns>
		public int GetUnLockShipId()
		{
			return Proxies.data.ship.GetShip (vo.maxComboShipId).buyId;
		}

		/// <summary>
		/// 赠送一艘船
		/// </summary>
		public void GiveGift(int giftship = -1)
		{
			// Does nothing when no box is free; a giftship of -1 lets the data table choose a ship
			// based on the highest merged tier.
			int boxid = GetFreeBox ();
			if (boxid >= 0) {
				int shipsn;
				if (giftship == -1) {
					shipsn = Proxies.data.varData.GetShipAppearId (vo.maxComboShipId);
				}else{
					shipsn = giftship;
				}
				Debug.Log ("赠送船id:"+shipsn);
				ShipDetail sdata = AddShip (shipsn, boxid);
				PlayerEvent e = new PlayerEvent (PlayerEvent.GIFT_SHIP);
				e.boxid = boxid;
				e.ship = sdata;
				DispatchEvent (e);
			}
		}

		public void GiveChest()
		{
			PlayerEvent e = new PlayerEvent (PlayerEvent.GIFT_CHEST);
			DispatchEvent (e);
		}


		/// <summary>
		/// 回收船只
		/// </summary>
		/// <param name="ship">Ship.</param>
		public void Recycle(ShipDetail ship)
		{
			Debug.Log (GetShipPrice (ship.shipsn));
			// Sale value is the current buy price × sellPrice, so it rises with how many of that
			// ship were bought.
			Value price = GetShipPrice (ship.shipsn) * Proxies.data.varData.sellPrice;
			AddMoney (price);
			RemoveShip (ship);
			PlayerEvent e = new PlayerEvent (PlayerEvent.RECYCLE_SHIP);
			e.ship = ship;
			e.money = price;
			DispatchEvent (e);
		}
			
		/// <summary>
		/// 改变语言
		/// </summary>
		/// <param name="lang">Lang.</param>
		public void ChangeLanguage(string lang)
		{
			C.ChangeLanguage (lang);
			// The choice is stored in vo and reaches storage with the next SaveData.
			vo.language = lang;
		}

		/// <summary>
		/// 快进速度
		/// </summary>
		public void FastSpd()
		{
			// Stamping the start time lets GetFastLeftTime measure the boost, and the timer runs
			// for the full fastTime.
			vo.fastBeginTime = Core.timer.Now().ToFileTimeUtc();
			PlayerEvent e = new PlayerEvent (PlayerEvent.SPD_FAST);
			DispatchEvent (e);
			spdTimer.delay = Proxies.data.varData.fastTime*1000;
			spdTimer.Restart ();
		}

		public void OnSpdEnd()
		{
			PlayerEvent e = new PlayerEvent (PlayerEvent.SPD_NORMAL);
			DispatchEvent (e);
			// Stopping prevents the timer from firing again after the boost ends.
			spdTimer.Stop ();
		}

		public int GetFastLeftSeconds()
		{
			return (int)GetFastLeftTime ().TotalSeconds;
		}

		public TimeSpan GetFastLeftTime()
		{
			// End time is start + fastTime, so the span is negative once expired; e.g. fastTime
			// 300 started 120 s ago leaves 180 s.
			DateTime timePast = DateTime.FromFileTime (vo.fastBeginTime);
			timePast = timePast.AddSeconds (Proxies.data.varData.fastTime);
			DateTime timeNow = Core.timer.Now();
			//离开时间
			TimeSpan timeSpan= timePast.Subtract(timeNow);
			return timeSpan;
		}

		public bool IsInCd(long beginTime,int cd)
		{
			// True while beginTime + cd seconds still lies in the future.
			DateTime timePast = DateTime.FromFileTime (beginTime);
			timePast = timePast.AddSeconds (cd);
			DateTime timeNow = Core.timer.Now();
			//离开时间
			TimeSpan timeSpan= timePast.Subtract(timeNow);
			Debug.Log ("打折cd:"+timeSpan.TotalSeconds);
			return timeSpan.TotalSeconds >= 0;
		}
		public  void UpdateOnSale()
		{
			Debug.Log ("vo.onSaleShip:"+vo.onSaleShip);
			// An active sale is kept; otherwise a new one picks the priciest buyable ship when
			// level exceeds percentOffLevel and the cooldown has passed. The roll sets percentOff:
			// below 20 gives 0.5, below 50 gives 0.8, anything else 1.
			if (vo.onSaleShip != 0) {
				return;
			}
			if (vo.lv > Proxies.data.varData.percentOffLevel && !IsInCd(vo.onSaleBeginTime,Proxies.data.varData.percentOffCd)) {
				int random = XMath.GetRandom (0,100);
				vo.onSaleShip = GetHighPriceShip ();
				vo.onSaleRandomNum = random;
				if (random < 20) {
					vo.percentOff = 0.5f;
				} else if (random < 50) {
					vo.percentOff = 0.8f;
				}else{
					vo.percentOff = 1f;
				}
			} else {
				vo.onSaleShip = 0;
			}
		}

		public int GetSpd()
		{
			// Fast speed applies while any boost time remains.
			int spd = GetFastLeftSeconds () > 0 ? Proxies.data.varData.speedFast : Proxies.data.varData.speedNormal;
			return spd;
		}

		public bool IsNewbie()
		{
			return vo.newbieStep <= maxNewbieStep;
		}

		/// <summary>
		/// Starts the gift and ad schedules that Init skipped for newbies.
		/// </summary>
		public void NewbieEnd()
		{
			BeginGive ();
			BeginAds ();
			DispatchEvent (PlayerEvent.NEWBIE_END);
		}

		public void F1()
		{
			// Clears every sale field so the next UpdateOnSale can start a new sale at once.
			vo.onSaleShip = 0;
			vo.onSaleAdWatched = false;
			vo.onSaleBeginTime = 0;
			vo.onSaleRandomNum = 0;
		}

		public void F2()
		{
			// Gifts the second-to-last ship in the data list, so the list needs at least two
			// entries.
			GiveGift (Proxies.data.ship.shipList [Proxies.data.ship.shipList.Count - 2].id);
		}

		public void F3()
		{
			// Grants merge experience ten times, running level-ups as AddExp does.
			for (int i = 0; i < 10; i++)
				AddExp ();
		}
		public void F4()
		{
			Proxies.player.GiveChest ();
		}

	}
}
