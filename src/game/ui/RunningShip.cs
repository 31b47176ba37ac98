/*
 * Drives one pooled ship sprite around the roads: WakeUp sets the ship and road, then GoTween runs
 * a cached path tween for that road. When the path ends, MoveDone shows a filling unload bar.
 * FillDone runs when the bar fills or the player taps it; it moves the ship to the next road and
 * dispatches a business event. All tweens have a nominal length of ts and are paced through
 * timeScale, which RefreshSpd recomputes when fast mode changes. Sleep pauses everything and hides
 * the object for reuse.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using framework;
using framwork;
using framework.gui;
using game.events;
using game.model;
using managers;
using managers.protobufvo;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using utils;

namespace game.ui
{
    public class RunningShip
    {
        public bool inPool;
        public RunningShipPool pool;
        public GameObject gameObject;
        /// <summary>
        /// Ship sn whose sprite img currently holds; -1 means none loaded yet.
        /// </summary>
        public int resSn = -1;
        /// <summary>
        /// One path tween per road, indexed by roadid, created on first use and kept for reuse.
        /// </summary>
        TweenerCore<Vector3, Path, PathOptions>[] tweens;

        private RectTransform rect;
        private Image img;
        public ShipDetail ship;
        
        private int roadid;
        private Image fill;
        private Tweener fillAni;

        private Vector2 centerPos;
        private Vector3 angleV = Vector3.zero;

        private Vector3 centerLine;

        private GameEventDispather dispatcher;

        private RunEvent runEvt;
        public bool useFast;
        private TrailRenderer trail;
        const int ts = 1000;
        public RunningShip(GameObject gameObject, GameObject fillObj,Vector3 centerLine, GameEventDispather dispatcher)
        {
            this.gameObject = gameObject;
            rect = gameObject.GetComponent<RectTransform>();
            img = gameObject.GetComponent<Image>();
            trail = gameObject.GetComponent<TrailRenderer>();
            trail.enabled = false;
            tweens = new TweenerCore<Vector3, Path, PathOptions>[Proxies.road.startPointDict.Length];
            fill = fillObj.GetComponent<Image>();
            fill.gameObject.SetActive(false);

            UIInteractiveObject uio = fill.gameObject.AddComponent<UIInteractiveObject>();
            uio.onPointerDown = ClickFill;
            this.centerLine = centerLine;
            centerPos = new Vector2(centerLine.x, 0);
            this.dispatcher = dispatcher;

            runEvt = new RunEvent("business");
            runEvt.shipItem = this;
        }

        public void Sleep()
        {
            foreach (var t in tweens)
            {
                // Roads not yet built have null entries, and fillAni is null before the first
                // unload; Pause takes a null tween and does nothing.
                t.Pause();
            }
            fillAni.Pause();

            this.ship = null;
            gameObject.SetActive(false);
            fill.gameObject.SetActive(false);
        }

        public void WakeUp(ShipDetail ship, int roadid)
        {
            this.ship = ship;
            // A pooled object reused for the same ship sn keeps its sprite instead of
            // instantiating another copy.
            if (resSn != ship.shipsn)
            {
                img.sprite = GameObject.Instantiate(ship.data.res);
                resSn = ship.shipsn;
            }
            
            gameObject.SetActive(true);
            this.roadid = roadid;
            // RefreshSpd must run first so that useFast, and so GetSpd, is current when GoTween
            // sets the time scale.
            RefreshSpd();
            GoTween(roadid);
        }

        private void GoTween(int roadid)
        {
            rect.anchoredPosition = Proxies.road.startPointDict[roadid];
            TweenerCore<Vector3, Path, PathOptions> t;
            if (tweens[roadid] != null)
            {
                t = tweens[roadid];
            }
            else
            {
                Vector3[] movePath = Proxies.road.wpsDict[roadid].ToArray();
                t = gameObject.transform.DOLocalPath(movePath, ts, PathType.CatmullRom, PathMode.Ignore).SetEase(Ease.InOutCubic).SetAutoKill(false);
                t.SetLoops(1);
                t.onComplete = MoveDone;
                t.onUpdate = UpdatePos;
                tweens[roadid] = t;
            }
            float runTime = Proxies.data.varData.GetRunTime(ship.shipsn);
            // The real duration is ts divided by timeScale. With runTime 5 and speed 2, timeScale
            // is 2 * 1000 / 5 = 400, so the path takes 1000 / 400 = 2.5 seconds, which is runTime
            // / speed.
            t.timeScale = GetSpd() * ts / runTime;
            t.Restart();
        }

        private void UpdatePos()
        {
        }

        private void MoveDone()
        {
            // The unload bar is drawn where the ship stopped, at the road's end.
            fill.transform.position = gameObject.transform.position;

            if (fillAni == null)
            {
                fillAni = DOTween.To(OnFillUpdate, 0, 1, ts);
                fillAni.OnComplete(FillDone);
                fillAni.SetEase(Ease.Linear);
                fillAni.SetAutoKill(false);
            }
            float unloadTime = Proxies.data.varData.GetUnloadTime(ship.shipsn);
            fill.gameObject.SetActive(true);
            fillAni.timeScale = GetSpd() * ts / unloadTime;
            fillAni.Restart();
        }

        private void FillDone()
        {
            fill.gameObject.SetActive(false);
            roadid++;
            // Roads wrap: after the last index the ship goes back to road 0.
            if (roadid >= tweens.Length)
            {
                roadid = 0;
            }
            GoTween(roadid);
            // A single event object is reused, so its ship is set just before each dispatch.
            runEvt.ship = this.ship;
            dispatcher.DispatchEvent(runEvt);
        }

        private void OnFillUpdate(float v)
        {
            fill.fillAmount = v;
        }

        private void ClickFill()
        {
            // Tapping skips the rest of unloading; the fill tween is paused first so it cannot
            // complete and call FillDone again for this stop.
            fillAni.Pause();
            FillDone();
        }

        public void Clear()
        {
            pool.Push(this);
        }

        public void RefreshSpd()
        {
            // Fast mode is on while the player has fast seconds left. Only the current road's
            // tween and the fill tween are rescaled, and the trail shows only in fast mode.
            useFast = Proxies.player.GetFastLeftSeconds() > 0;
            float runTime;
            if (tweens[roadid] != null)
            {
                runTime = Proxies.data.varData.GetRunTime(ship.shipsn);
                tweens[roadid].timeScale = GetSpd() * ts / runTime;
            }

            if (fillAni != null)
            {
                float unloadTime = Proxies.data.varData.GetUnloadTime(ship.shipsn);
                fillAni.timeScale = GetSpd() * ts / unloadTime;
            }
            trail.enabled = useFast;
        }

        public int GetSpd()
        {
            var spd = useFast ? Proxies.data.varData.speedFast : Proxies.data.varData.speedNormal;
            return spd;
        }

        public void SetFillRayCast(bool b)
        {
            fill.raycastTarget = b;
        }

        public Vector2 GetFillPos()
        {
            return new Vector2(fill.transform.position.x, fill.transform.position.y);
        }
    }
}
