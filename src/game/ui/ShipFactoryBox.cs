/*
 * One slot of the ship factory grid. The constructor finds the background, hit area, return icon,
 * combo alert and level image children by name, and wraps the face child in a ShipBoxFace that
 * shares the dispatcher. Show and Close switch the slot's active state. ShowShip passes the ship
 * to the face and, when refreshing, syncs the running visuals. ShowGift plays a gift animation
 * before the ship appears. Clear empties both the slot and its face.
 */
using framwork.cc;
using game.ani;
using managers;
using managers.protobufvo;
using UnityEngine;
using UnityEngine.UI;
using utils;

namespace game.ui
{
    public class ShipFactoryBox
    {
        public Transform transform;
        public ShipBoxFace face;
        public int boxId;
        public ShipDetail ship;
        public bool isOpen;
        public Image img;
        private Transform returnIcon;
        public GameObject hit;
        public RectTransform rect;
        /// <summary>
        /// Scale applied to slots whose Show position has z &gt; 0.
        /// </summary>
        public static Vector3 minSacle = new Vector3(0.8f, 0.8f, 1f);
        private Transform comboAlertAni;
        public ShipFactoryBox(int id, Transform transform, GameEventDispather dispatcher)
        {
            boxId = id;
            this.transform = transform;
            img = transform.Find("bg").gameObject.GetComponent<Image>();
            hit = transform.Find("hit").gameObject;
            returnIcon = transform.Find("icon");
            comboAlertAni = transform.Find("ani");
            comboAlertAni.gameObject.SetActive(false);
            returnIcon.gameObject.SetActive(false);
            // The face gets its own sprite image and the slot's lv image, and drag events from it
            // go through the same dispatcher as the other slots.
            face = new ShipBoxFace(dispatcher, transform.Find("face"), transform.GetChild<Image>("lv"));
            rect = transform.GetComponent<RectTransform>();
        }

        public Vector3 GetFacePos()
        {
            return face.gameObject.transform.position;
        }
        /// <summary>
        /// pos.z acts as a scale flag, not as depth: anchoredPosition keeps only x and y. For
        /// example, (10, 20, 1) places the slot at (10, 20) at 0.8 scale, and (10, 20, 0) places it
        /// at full scale.
        /// </summary>
        public void Show(Vector3 pos)
        {
            isOpen = true;
            RefreshActive();
            rect.anchoredPosition = pos;

            if (pos.z > 0)
            {
                rect.localScale = minSacle;
            }
            else
            {
                rect.localScale = Vector3.one;
            }
        }
        public void Close()
        {
            isOpen = false;
            RefreshActive();
        }
        void RefreshActive()
        {
            transform.gameObject.SetActive(isOpen);
        }

        public void ShowShip(ShipDetail ship,bool refreshFace = true)
        {
            this.ship = ship;
            face.Show(ship, refreshFace);
            // Running visuals (face alpha and return icon) are updated only when the face is
            // refreshed.
            if (refreshFace)
            {
                RefreshRunning();
            }
        }
        public void ShowGift(ShipDetail ship)
        {
            this.ship = ship;
            // The ship is stored now, but the face stays hidden until GiftAni calls GiftShow,
            // which re-enables it and runs a full ShowShip.
            face.gameObject.SetActive(false);
            GiftAni.Show(transform, GiftShow);
        }

        private void GiftShow()
        {
            face.gameObject.SetActive(true);
            ShowShip(ship);
        }

        public void Clear()
        {
            ship = null;
            face.Show(null);
            // The return icon is hidden explicitly because RefreshRunning is not called for an
            // empty slot.
            returnIcon.gameObject.SetActive(false);
        }
        public void SetAlpha()
        {
            face.SetAlpha();
        }
        public void SetNormal()
        {
            face.SetNormal();
        }

        public void SetRayCast(bool bl)
        {
            face.img.raycastTarget = bl;
        }

        /// <summary>
        /// The return icon shows only while the ship is running, alongside the face's half alpha.
        /// </summary>
        public void RefreshRunning()
        {
            face.RefreshRunning();
            returnIcon.gameObject.SetActive(ship.isRun);
        }

        public bool isRun()
        {
            // Returns false for an empty slot instead of reading a null ship.
            return ship != null && ship.isRun;
        }

        public void ShowComboAlert(bool alert)
        {
            comboAlertAni.gameObject.SetActive(alert);
        }
    }
}
