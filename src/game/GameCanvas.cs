/*
 * Drives the main game screen: it finds the scene's child widgets, wraps them in UI helper objects
 * and connects them to the player, platform and ads proxies and to a local drag dispatcher. The
 * constructor must finish wiring before Init runs, because Init draws the saved state (ships,
 * money, level bar, income rate) through the same handlers that later respond to events. Player
 * actions (drag, drop, buy, click) are turned into calls on Proxies.player, and the resulting
 * player events come back here to update boxes, roads and the flying ship faces. Lifecycle events
 * from the attached MonoEventObject save data on pause or quit and show offline profit on resume.
 */
using game.ui;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using game.ui.panels;
using managers;
using managers.events;
using managers.protobufvo;
using game.events;
using game.ui.mall;
using framework.utils;
using DG.Tweening;
using framwork.cc;
using utils;
using game.model;
using com.jallevia.events;
using framework.gui;
using framework.gui.events;
using game.ani;
using Event = com.jallevia.events.Event;

namespace game
{
    public class GameCanvas
    {
        GameObject gameObject;
        Transform transform;
        private MoneyUI money;
        private ShipFactoryPanel factory;
        private ShipRoadPanel roadPanel;
        private LocalTextFiled perMoneyTxt;
        private Text buy1Txt;
        private GameEventDispather dispatcher;
        private RectTransform rectTransform;
        private FlyFaceManager flyFace;
        private Button buy1Btn;
        private ExpBarUI expBar;
        private MallUI mallUI;
        private OfflineProfitUI offlineProfitUI;
        private Button mallBtn;
        private NewShipUI newShipUI;
        private LvUpUI lvUpUI;
        private SigninUI signinUI;
        private RecycleBtn recycle;
        private SpdBtnUI spdBtnUI;
        private AlertUI alert;
        private Transform fullMoney;
        private SetupUI setup;
        private ParticleSystem recycleEft;
        private AdsBlocker adsBlocker;
        private DOTweenAnimation perMoneyAni;
        private List<DOTweenAnimation> runningAnis;
        private TimesMoneyAniPool timesAniPool;
        private GameObject spdAni;
        /// <summary>
        /// Builds every UI helper from named children, so each path passed to Find or GetChild must
        /// exist under this object. Listeners are registered before Init, so nothing raised during
        /// Init is missed.
        /// </summary>
        public GameCanvas(GameObject gameObject)
        {
            this.gameObject = gameObject;
            // The added component forwards application quit, resume and pause events; AppOuit and
            // AppOnDead both save player data, and AppOnLive shows offline profit.
            MonoEventObject mono = gameObject.AddComponent<MonoEventObject>();
            mono.AddEventListener(MonoEvent.APPLICATION_QUIT, AppOuit);
            mono.AddEventListener(MonoEvent.ON_LIVE, AppOnLive);
            mono.AddEventListener(MonoEvent.ON_DEAD, AppOnDead);

            transform = gameObject.transform;
            rectTransform = gameObject.GetComponent<RectTransform>();
            dispatcher = new GameEventDispather();
            // The root is set before FlyFaceManager is built, because that manager reads
            // dispatcher.root whenever it converts pointer positions for the dragged face.
            dispatcher.root = rectTransform;
            fullMoney = transform.Find("fullMoney");
            setup = new SetupUI(transform.Find("setup"));
            money = new MoneyUI(transform.Find("allMoney"));
            perMoneyTxt = transform.Find("perMoney/txt").gameObject.AddComponent<LocalTextFiled>();
            perMoneyAni= transform.GetChild<DOTweenAnimation>("perMoney");
            buy1Txt = transform.GetChild<Text>("buyG/buy1Btn/buy1Txt");
            alert = new AlertUI(transform.Find("panels/alert"));
            expBar = new ExpBarUI(transform.GetChild<Text>("lvTxt"), transform.GetChild<RectTransform>("exp"), transform.GetChild<Text>("addTxt"), transform.GetChild<ParticleSystem>("fullEft"));
            // These two tweens are restarted together whenever the set of running ships changes
            // (see RefreshPer).
            runningAnis = new List<DOTweenAnimation>();
            runningAnis.Add(transform.GetChild<DOTweenAnimation>("addNumMoney"));
            runningAnis.Add(transform.GetChild<DOTweenAnimation>("addTxt"));

            spdBtnUI = new SpdBtnUI(transform.Find("spdBtn"), transform.GetChild<Text>("spdTxt"), ClickSpd);
            buy1Btn = transform.GetChild<Button>("buyG/buy1Btn");
            buy1Btn.onClick.AddListener(ClickBuy1);
            mallBtn = transform.GetChild<Button>("buyG/mallBtn");
            mallBtn.onClick.AddListener(ClickMall);
            recycle = transform.Find("recycle").gameObject.AddComponent<RecycleBtn>();
            recycleEft = transform.GetChild<ParticleSystem>("recycleEft");
            factory = new ShipFactoryPanel(transform.Find("shipFewPanel"), dispatcher);
            roadPanel = new ShipRoadPanel(transform.Find("city"), transform.Find("road"), transform.Find("roadFaceGroup"), transform.Find("unloadParent"),dispatcher);
            timesAniPool = new TimesMoneyAniPool(transform.Find("shipMoneyGroup"), transform.Find("timesMoneyGroup"));
            flyFace = new FlyFaceManager(rectTransform, dispatcher, transform.Find("flyFaceGroup"));
            newShipUI = new NewShipUI(transform.Find("panels/newShipUI"));
            lvUpUI = new LvUpUI(transform.Find("panels/lvUpUI"));
            mallUI = new MallUI(transform.Find("panels/mall"));
            offlineProfitUI = new OfflineProfitUI(transform.Find("panels/offlineProfitUI"));
            signinUI = new SigninUI(transform.Find("panels/signUI"));
            adsBlocker = new AdsBlocker(transform.Find("adsBlocker"));
            spdAni = transform.Find("spdAni").gameObject;
            Proxies.player.AddEventListener("SHOW_ALERT", AlertHandler);
            Proxies.player.AddEventListener(PlayerEvent.UPDATE_MONEY, UpdateMoney);
            Proxies.player.AddEventListener(PlayerEvent.UPDATE_FIRST_PRICE, UpdateFirstPrice);
            Proxies.player.AddEventListener(PlayerEvent.UPDATE_LV, UpdateLv);
            Proxies.player.AddEventListener(PlayerEvent.UPDATE_EXP, UpdateExp);
            Proxies.player.AddEventListener(PlayerEvent.ADD_TO_BOX, AddToBox);
            Proxies.player.AddEventListener(PlayerEvent.REMOVE_FROM_BOX, RemoveFromBox);
            Proxies.player.AddEventListener(PlayerEvent.BUY_SHIP, BuyShip);
            Proxies.player.AddEventListener(PlayerEvent.AD_UPDATE, AdUpdate);
            Proxies.player.AddEventListener(PlayerEvent.MERGE_SHIP, MergeShip);
            Proxies.player.AddEventListener(PlayerEvent.CHANGE_SEAT, ChangeSeat);
            Proxies.player.AddEventListener(PlayerEvent.BEGIN_RUN, BeginRun);
            Proxies.player.AddEventListener(PlayerEvent.RETURN_RUN, ReturnRun);
            Proxies.player.AddEventListener(PlayerEvent.CHANGE_RUN_SHIP, RefreshPer);
            Proxies.player.AddEventListener(PlayerEvent.UNLOCK_NEW_SHIP, UnlockNewShip);
            Proxies.player.AddEventListener(PlayerEvent.GIFT_SHIP, GiftShip);
            Proxies.player.AddEventListener(PlayerEvent.GIFT_CHEST, GiftChest);
            Proxies.player.AddEventListener(PlayerEvent.RECYCLE_SHIP, RecycleShip);
            Proxies.player.AddEventListener(PlayerEvent.SPD_FAST, SpeedFast);
            Proxies.player.AddEventListener(PlayerEvent.SPD_NORMAL, SpeedNormal);
            Proxies.plat.AddEventListener(PlatEvent.ON_SIGN_OUT, SignOut);
            Proxies.plat.AddEventListener(PlatEvent.ON_SIGN_IN, SignIn);
            Proxies.plat.AddEventListener(PlatEvent.SHOW_SIGNIN, ShowSignin);
            Proxies.ads.AddEventListener(AdsEvent.READY, ReadyAds);
            Proxies.ads.AddEventListener(AdsEvent.REWARDED, Rewarded);
            Proxies.ads.AddEventListener(AdsEvent.OPEN_BLOCKER, OpenBlocker);
            // REWARDED is registered twice: a reward both applies its effect in Rewarded and closes
            // the blocker here.
            Proxies.ads.AddEventListener(AdsEvent.REWARDED, CloseBlocker);
            // Drag, click-return and business events come from the panels that share this
            // dispatcher, not from the player proxy.
            dispatcher.AddEventListener("BEGIN_DRAG", BeginDragShip);
            dispatcher.AddEventListener("ON_DRAG", DragShip);
            dispatcher.AddEventListener("END_DRAG", EndDragShip);
            dispatcher.AddEventListener("CLICK_RETURN", ClickReturnShip);
            dispatcher.AddEventListener("business", Business);
            Init();
        }

        /// <summary>
        /// Draws the saved state by calling the update handlers directly with a null event;
        /// UpdateMoney and UpdateFirstPrice ignore their argument, so null is accepted. The mall
        /// button shows only once a ship id above 1 is unlocked, and the newbie guide component is
        /// added only for new players.
        /// </summary>
        private void Init()
        {
            InitShips();
            factory.InitSeats();
            money.Init(Proxies.player.money);
            UpdateMoney(null);
            UpdateFirstPrice(null);
            expBar.Init();
            UpdatePerMoney();
            Proxies.player.CheckTime();
            mallBtn.gameObject.SetActive(Proxies.player.GetUnLockShipId() > 1);
            if (Proxies.player.IsNewbie())
            {
                NewbieCanvas newbie= this.gameObject.AddComponent<NewbieCanvas>();
                newbie.Init(factory, roadPanel);
            }
            setup.Init();
            signinUI.Init();
        }

        private void ShowSignin(Event e)
        {
            signinUI.Init();
        }

        /// <summary>
        /// Shows the sign-out alert only when the event names the platform that signed out; an
        /// empty name gives no alert.
        /// </summary>
        private void SignOut(Event e)
        {
            var evt = e as PlatEvent;
            if (!string.IsNullOrEmpty(evt.outPlat))
            {
                Alert(string.Format(C.c("{0}帐号已退出"), evt.outPlat));
            }
        }

        private void SignIn(Event e)
        {
            if (!string.IsNullOrEmpty(Proxies.player.vo.signPlat))
            {
                Alert(string.Format(C.c("{0}帐号登录成功"), Proxies.player.vo.signPlat));
            }
        }

        #region 初始化
        /// <summary>
        /// Restores each saved ship into its factory box, and puts ships flagged isRun back on a
        /// random road. The fast flag is read once, so every restored runner starts with the same
        /// speed state.
        /// </summary>
        private void InitShips()
        {
            var leftT=Proxies.player.GetFastLeftSeconds() > 0;
            foreach (ShipDetail ship in Proxies.player.vo.shipList)
            {
                ShipFactoryBox box = factory.GetBox(ship.boxid);
                box.ShowShip(ship, true);
                if (ship.isRun)
                {
                    roadPanel.Run(ship,roadPanel.GetRandomRoad(),leftT);
                }
            }
        }
        #endregion

        #region 面板交互

        /// <summary>
        /// Starts a drag: a floating face follows the pointer, and factory and road raycasts are
        /// turned off so drop targets are found from the pointer raycast rather than from the
        /// widgets under the face. The recycle button is prepared to take the ship.
        /// </summary>
        private void BeginDragShip(Event e)
        {
            var evt = e as DragEvent;
            ShipFactoryBox box = factory.GetBox(evt.dragShip.boxid);
            flyFace.BeginDragShip(evt, box);
            factory.SetRayCast(false);
            factory.ShowComboAlert(evt.dragShip,true);
            roadPanel.SetFillRayCast(false);
            Debug.Log(string.Format("开始拖动 box:{0} ship{1}", box.boxId, evt.dragShip.shipsn));
            recycle.ReadyEat();
        }

        private void DragShip(Event e)
        {
            var evt = e as DragEvent;
            flyFace.DragShip(evt);
            foreach (var go in evt.pointer.hovered)
            {
                ShipFactoryBox b = factory.GetBox(go);
                if (b != null)
                {
                }
            }
        }

        /// <summary>
        /// Restores raycasts, the combo hint and the recycle button before branching, so the UI is
        /// reset whatever the drop result.
        /// </summary>
        private void EndDragShip(Event e)
        {
            var evt = e as DragEvent;
            recycle.EndEat();
            factory.ShowComboAlert(evt.dragShip, false);
            factory.SetRayCast(true);
            roadPanel.SetFillRayCast(true);
            if (Proxies.player.IsNewbie())
            {
                EndDragShipNewbie(evt);
            }
            else
            {
                EndDragShipNormal(evt);
            }
        }

        /// <summary>
        /// During the guide only the current step's move is allowed: step 2 allows only a merge of
        /// the ship in box 1 into another idle box holding the same mergeable type, and step 3
        /// allows only sending the ship to a road. An allowed move returns without flying the face
        /// back, leaving it to the merge or run handlers that clear it. Any other drop shows the
        /// guide alert and flies the face back to its box.
        /// </summary>
        private void EndDragShipNewbie(DragEvent evt)
        {
            if (evt.pointer.pointerCurrentRaycast.gameObject != null)
            {
                var go = evt.pointer.pointerCurrentRaycast.gameObject;
                ShipFactoryBox toBox = factory.GetBox(go);
                if (Proxies.player.vo.newbieStep==2)
                {
                    if (toBox != null)
                    {
                        if (toBox.ship!=null && toBox.boxId != evt.dragShip.boxid && toBox.isRun() == false && evt.dragShip.boxid==1)
                        {
                            if (toBox.ship.shipsn == evt.dragShip.shipsn && Proxies.data.ship.CanMerge(toBox.ship.shipsn))
                            {
                                Debug.Log("可以合并");
                                Proxies.player.Merge(toBox.ship, evt.dragShip, toBox);
                                return;
                            }
                            // A refused merge falls through to the guide alert and the flight home.
                        }
                    }
                }
                else if(Proxies.player.vo.newbieStep == 3) {
                    Vector2 temp;
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, evt.pointer.position, Camera.main, out temp);
                    int road = roadPanel.GetRoad(go, temp);
                    // A negative road index means the drop point is not on a road.
                    if (road >= 0)
                    {
                        if (Proxies.player.GetRunningShipNum() >= Proxies.player.GetRunningSeats())
                        {
                            Alert(C.c("船只运行数已满"));
                        }
                        else
                        {
                            Debug.Log("开始航运");
                            Proxies.player.RunShip(evt.dragShip, road);
                            return;
                        }
                    }
                }
            }
            Alert(C.c("请先完成指引"));
            ShipFactoryBox fromBox = factory.GetBox(evt.dragShip.boxid);
            flyFace.FeiToBox(fromBox);
        }

        /// <summary>
        /// Drop targets are tried in order: recycle button, another idle factory box, then a road.
        /// Any miss, a full road, or a drop on the ship's own or a running box flies the face back
        /// to where it came from.
        /// </summary>
        private void EndDragShipNormal(DragEvent evt)
        {
            Vector2 temp;
            // The local point is computed before the raycast check because GetRoad needs it to
            // choose a road.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, evt.pointer.position, Camera.main, out temp);
            if (evt.pointer.pointerCurrentRaycast.gameObject != null)
            {
                var go = evt.pointer.pointerCurrentRaycast.gameObject;
                if(go== recycle.gameObject)
                {
                    Proxies.player.Recycle(evt.dragShip);
                    flyFace.ClearCurr();
                    return;
                }
                ShipFactoryBox toBox = factory.GetBox(go);
                if (toBox != null)
                {
                    // Dropping on its own box or on a box whose ship is running is not a box move;
                    // the drop goes on to the road check instead.
                    if (toBox.boxId != evt.dragShip.boxid && toBox.isRun() == false)
                    {
                        if (toBox.ship == null)
                        {
                            Debug.Log("可以移动到此处");
                            Proxies.player.ToBox(evt.dragShip, toBox);
                        }
                        else if (toBox.ship.shipsn == evt.dragShip.shipsn && Proxies.data.ship.CanMerge(toBox.ship.shipsn))
                        {
                            Debug.Log("可以合并");
                            Proxies.player.Merge(toBox.ship, evt.dragShip, toBox);
                        }
                        else
                        {
                            Debug.Log("可以交换");
                            ShipFactoryBox fromBox = factory.GetBox(evt.dragShip.boxid);
                            Proxies.player.ChangeSeat(toBox, fromBox);
                        }
                        // Every box outcome (move, merge or swap) returns here, so none of them
                        // also tries a road or flies back.
                        return;
                    }
                }
                int road = roadPanel.GetRoad(go, temp);
                if (road >= 0)
                {
                    // Running ships are capped by the player's running seats; at the cap the alert
                    // shows and the face still flies home below.
                    if (Proxies.player.GetRunningShipNum() >= Proxies.player.GetRunningSeats())
                    {
                        Alert(C.c("船只运行数已满"));
                    }
                    else
                    {
                        Debug.Log("开始航运");
                        Proxies.player.RunShip(evt.dragShip, road);
                        return;
                    }
                }
            }
            ShipFactoryBox boxf = factory.GetBox(evt.dragShip.boxid);
            flyFace.FeiToBox(boxf);
        }

        private void ClickReturnShip(Event e)
        {
            var evt = e as DragEvent;
            Proxies.player.ReturnShip(evt.dragShip);
        }

        /// <summary>
        /// Shows the bought ship in its box and flies a face there from the button it was bought
        /// with: type 1 from the quick-buy button, any other type from the mall button. For
        /// mergeable non-first types outside the guide, a random roll may offer an ad upgrade to
        /// the next type.
        /// </summary>
        private void BuyShip(Event e)
        {
            var evt = e as PlayerEvent;
            ShipFactoryBox toBox = factory.GetBox(evt.boxid);
            toBox.ShowShip(evt.ship, true);
            if (evt.ship.shipsn == 1)
            {
                flyFace.FeiToBox(evt.ship, buy1Btn.transform.position, toBox, true);
            }
            else
            {
                flyFace.FeiToBox(evt.ship, mallBtn.transform.position, toBox, true);
            }
            if (evt.ship.shipsn != 1 && Proxies.data.ship.CanMerge(evt.ship.shipsn) && !Proxies.player.IsNewbie())
            {
                int n = XMath.GetRandom(0, 100);
                Debug.Log(n+":"+Proxies.data.varData.shipUpgradeOdds);
                // The odds are a fraction scaled to the roll's range; with odds 0.1 the threshold
                // is 10, so a roll of 10 or less shows the upgrade offer.
                if (n <= Proxies.data.varData.shipUpgradeOdds*100)
                {
                    newShipUI.ShowAdUp(Proxies.data.ship.NextShip(evt.ship.shipsn));
                }
            }
        }

        private void AdUpdate(Event e)
        {
            var evt = e as PlayerEvent;
            newShipUI.ShowAdUp(evt.shipsn);
        }

        private void AddToBox(Event e)
        {
            var evt = e as PlayerEvent;
            evt.box.ShowShip(evt.ship,true);
            // Relies on a drag face being current; the event box receives it and the current face
            // is released.
            flyFace.FeiToBox(evt.box);
        }

        private void RemoveFromBox(Event e)
        {
            var evt = e as PlayerEvent;
            ShipFactoryBox fromBox = factory.GetBox(evt.boxid);
            fromBox.Clear();
        }

        /// <summary>
        /// Empties the dragged ship's source box and drops the dragged face, then shows the merged
        /// result in the target box without the scale animation and plays the merge effect there.
        /// </summary>
        private void MergeShip(Event e)
        {
            var evt = e as PlayerEvent;
            ShipFactoryBox fromBox = factory.GetBox(evt.ship1.boxid);
            fromBox.Clear();
            flyFace.ClearCurr();
            evt.box.ShowShip(evt.ship,false);
            Proxies.ani.ShowMergeAni(evt.box);
        }

        /// <summary>
        /// The current drag face flies to the first box; that call must come first, since it
        /// releases currFace before the second FeiToBox pops a new face for the other ship,
        /// starting at the first box's position.
        /// </summary>
        private void ChangeSeat(Event e)
        {
            var evt = e as PlayerEvent;
            evt.box.ShowShip(evt.ship, true);
            evt.box1.ShowShip(evt.ship1,true);
            flyFace.FeiToBox(evt.box,true);
            flyFace.FeiToBox(evt.ship1, evt.box.transform.position, evt.box1,true);
        }

        /// <summary>
        /// Marks the source box as running, starts the ship on the chosen road using the current
        /// fast state, and drops the drag face, since the ship now appears on the road.
        /// </summary>
        private void BeginRun(Event e)
        {
            var evt = e as PlayerEvent;
            ShipFactoryBox temp = factory.GetBox(evt.ship.boxid);
            temp.RefreshRunning();
            var left = Proxies.player.GetFastLeftSeconds() > 0;
            roadPanel.Run(evt.ship,evt.roadid, left);
            flyFace.ClearCurr();
        }

        /// <summary>
        /// ClearShip takes the ship off its road and returns where it was, so the returning face
        /// flies from that point back to its box.
        /// </summary>
        private void ReturnRun(Event e)
        {
            var evt = e as PlayerEvent;
            Vector3 startPos=roadPanel.ClearShip(evt.ship);
            ShipFactoryBox toBox = factory.GetBox(evt.ship.boxid);
            toBox.RefreshRunning();
            flyFace.FeiToBox(evt.ship, startPos, toBox);
        }

        /// <summary>
        /// Raised per delivery by a running ship; the player computes the earned value, and the
        /// amount pops up at that ship's fill position.
        /// </summary>
        private void Business(Event e)
        {
            var evt = e as RunEvent;
            Value vm = Proxies.player.Business(evt.ship);
            timesAniPool.Pop(vm, evt.shipItem.GetFillPos());
        }

        #endregion

        #region 自身

        private void UnlockNewShip(Event obj)
        {
            mallBtn.gameObject.SetActive(Proxies.player.GetUnLockShipId() > 1);
            newShipUI.ShowUnlock();
        }

        private void GiftShip(Event e)
        {
            var evt = e as PlayerEvent;
            ShipFactoryBox temp = factory.GetBox(evt.ship.boxid);
            temp.ShowGift(evt.ship);
        }

        private void GiftChest(Event e)
        {
            Chest.Show(roadPanel.parent, ClickChest);
        }

        private void ClickChest(Chest chest)
        {
            // The chest pays a fixed multiple of per-second profit; with a profit of 20 and a
            // multiplier of 3 the player gains 60, and the pop-up shows the same amount.
            Value vm = Proxies.player.GetPerProfit() * Proxies.data.varData.chestClickMultiply;
            Proxies.player.AddMoney(vm);
            timesAniPool.Pop(vm, chest.transform.position);
        }

        /// <summary>
        /// Clears the recycled ship's box, plays the recycle effect and pops the returned money at
        /// the recycle button.
        /// </summary>
        private void RecycleShip(Event e)
        {
            var evt = e as PlayerEvent;
            ShipFactoryBox fromBox = factory.GetBox(evt.ship.boxid);
            fromBox.Clear();
            recycleEft.Play(true);
            timesAniPool.Pop(evt.money,recycle.transform.position);
        }

        /// <summary>
        /// After a speed change the roads re-read the speed and the income text is redrawn, because
        /// the shown rate includes the speed factor.
        /// </summary>
        private void SpeedNormal(Event obj)
        {
            roadPanel.RefreshSpd();
            spdBtnUI.SpeedNormal();
            UpdatePerMoney();
            fullMoney.gameObject.SetActive(false);
        }

        private void SpeedFast(Event obj)
        {
            roadPanel.RefreshSpd();
            spdBtnUI.SpeedFast();
            UpdatePerMoney();
            fullMoney.gameObject.SetActive(true);
            spdAni.gameObject.SetActive(true);
        }

        private void UpdateMoney(Event e)
        {
            money.Update(Proxies.player.money);
        }

        private void UpdateFirstPrice(Event e)
        {
            buy1Txt.text = Proxies.player.GetFirstShipPrice().ValueString;
        }

        /// <summary>
        /// Called when the set of running ships changes: redraws income, replays the two running
        /// tweens from the start and updates the level bar's running display.
        /// </summary>
        private void RefreshPer(Event e)
        {
            UpdatePerMoney();
            foreach(var a in runningAnis)
            {
                a.DORestart(false);
            }
            expBar.UpdateRunning();
        }

        private void UpdateExp(Event e)
        {
            expBar.UpdateExp();
        }

        private void UpdateLv(Event e)
        {
            expBar.UpdateLv();
            // RefreshSeats returns a box that the level-up panel then shows.
            ShipFactoryBox box = factory.RefreshSeats();
            Debug.Log(box);
            lvUpUI.Show(box);
        }

        /// <summary>
        /// The shown rate is per-second profit times the current speed; a profit of 5 at speed 2
        /// shows 10.
        /// </summary>
        private void UpdatePerMoney()
        {
            perMoneyTxt.SetText("{0} 每秒", Proxies.player.GetPerProfit() * Proxies.player.GetSpd());
            perMoneyAni.DORestart(false);
        }
        #endregion

        #region 按钮事件
        private void ClickBuy1()
        {
            Proxies.player.BuyShip(1);
        }

        /// <summary>
        /// While boost time remains the click does nothing; otherwise a speed reward ad is
        /// requested, and its REWARDED event reaches Rewarded, which applies the boost.
        /// </summary>
        private void ClickSpd()
        {
            if (Proxies.player.GetFastLeftSeconds() > 0)
            {
                return;
            }
            Proxies.ads.ShowRewardAd(AwardType.SPEED);
        }

        private void Alert(string str)
        {
            alert.ShowAlert(str);
        }

        private void AlertHandler(Event e)
        {
            var evt = e as AlertEvent;
            Alert(evt.notice);
        }

        private void ClickMall()
        {
            mallUI.Show();
        }

        private void ShowOfflineProfit()
        {
            // The panel opens only for a positive offline amount; zero or less shows nothing.
            Value vm = Proxies.player.GetOfflineProfit();
            if (vm > 0)
            {
                offlineProfitUI.Show(vm);
            }
        }

        private void ReadyAds(Event obj)
        {
            // The speed button stays visible while a boost is running even if no ad is ready.
            spdBtnUI.SetActive(Proxies.ads.IsValid() || Proxies.player.GetFastLeftSeconds()>0);
        }

        private void Rewarded(Event e)
        {
            var evt= e as AdsEvent;
            // Only speed rewards are handled here; other award types are ignored, though
            // CloseBlocker still runs for them.
            if (evt.awardType== AwardType.SPEED)
            {
                Proxies.player.FastSpd();
            }      
        }

        private void CloseBlocker(Event obj)
        {
            adsBlocker.Close();
        }

        private void OpenBlocker(Event obj)
        {
            adsBlocker.Show();
        }

        #endregion

        private void AppOnLive(Event e)
        {
            ShowOfflineProfit();
            Debug.Log("AppOnLive");
        }

        private void AppOnDead(Event obj)
        {
            Debug.Log("AppOnDead");
            Proxies.player.SaveData();
        }

        private void AppOuit(Event e)
        {
            Debug.Log("AppOuit");
            Proxies.player.SaveData();
        }
    }
}
