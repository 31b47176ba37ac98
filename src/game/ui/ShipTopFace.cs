/*
 * Pooled ship icon that flies to a factory slot. WakeUp activates it and assigns a copy of the
 * ship's sprite. FeiToBox tweens it to the slot's face position over 0.7 s with OutExpo, dims the
 * slot and can restart a scale animation. At the end of the flight, FeiBoxDone restores the slot's
 * color and hides the icon. Clear puts the icon back in the pool without touching any slot.
 */
using DG.Tweening;
using framework.utils;
using game.model;
using managers.protobufvo;
using UnityEngine;
using UnityEngine.UI;

namespace game.ui
{
    public class ShipTopFace
    {
        public bool inPool;
        public ShipTopFacePool pool;
        public GameObject gameObject;
        public ShipDetail ship;
        private ShipFactoryBox endBox;
        private Image img;
        private Tweener ani;
        private DOTweenAnimation scaleAni;
        public ShipTopFace(GameObject gameObject)
        {
            this.gameObject = gameObject;
            GameObject face = gameObject.transform.Find("face").gameObject;
            img = face.GetComponent<Image>();
            scaleAni = face.GetComponent<DOTweenAnimation>();
        }
        public void Sleep()
        {
        }
        public void WakeUp(ShipDetail ship)
        {
            gameObject.SetActive(true);
            this.ship = ship;
            img.sprite=Object.Instantiate(ship.data.res);
            if (this.ani != null)
            {
                // Kills any unfinished flight from a previous use so its onComplete cannot fire on
                // the reused object, and undoes the SetAlpha on that flight's target slot.
                ani.Kill(false);
                endBox.SetNormal();
            }
        }

        public void FeiToBox(ShipFactoryBox box,bool bl)
        {
            endBox = box;
            // Targets the face's world position at call time; later moves of the slot are not
            // followed.
            this.ani = gameObject.transform.DOMove(box.GetFacePos(), 0.7f);
            this.ani.onComplete = FeiBoxDone;
            this.ani.SetEase(Ease.OutExpo);

            box.SetAlpha();
            // The icon goes back to the pool as soon as the flight starts, while the tween keeps
            // running, so it can be woken again mid-flight.
            pool.Push(this);
            if (bl)
            {
                scaleAni.DORestart(false);
            }
        }
        private void FeiBoxDone()
        {
            endBox.SetNormal();
            endBox = null;
            ship = null;
            gameObject.SetActive(false);
            this.ani = null;
        }
        /// <summary>
        /// Unlike FeiBoxDone, the slot's color is not restored here, and a running tween is only
        /// dereferenced, not killed.
        /// </summary>
        public void Clear()
        {
            pool.Push(this);
            endBox = null;
            ship = null;
            gameObject.SetActive(false);
            this.ani = null;
        }
    }
}
