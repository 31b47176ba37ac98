/*
 * Draggable ship icon inside one factory slot. The constructor adds a UIDragObject and routes its
 * begin-drag, drag, end-drag and click callbacks here. Each handler stamps one reused DragEvent
 * with a type string and the pointer data, then dispatches it through the shared dispatcher. Drag
 * events go out only for ships that are not running, and CLICK_RETURN only for running ones. Show
 * sets the ship, which the handlers read through ship.isRun, and can refresh the ship and level
 * sprites.
 */
using framework.gui;
using framework.utils;
using framwork.cc;
using game.events;
using managers;
using managers.protobufvo;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace game.ui
{
    public class ShipBoxFace
    {
        public GameObject gameObject;
        public Image img;
        private Image dragImg;
        private GameEventDispather dispatcher;
        private DragEvent dragEvt;
        internal ShipDetail ship;
        public RectTransform rect;
        private Image lvImg;
        static Color alphaColor = new Color(1, 1, 1, 0.5f);
        static Color normalColor = Color.white;
        public ShipBoxFace(GameEventDispather dispatcher, Transform transform, Image lv)
        {
            gameObject = transform.gameObject;
            rect = gameObject.GetComponent<RectTransform>();
            var drag = gameObject.AddComponent<UIDragObject>();
            img = gameObject.GetComponent<Image>();
            this.lvImg = lv;
            drag.beginDrag = BeginDrag;
            drag.drag = OnDrag;
            drag.endDrag = OnEndDrag;
            drag.click = Click;
            this.dispatcher = dispatcher;
            // One DragEvent is reused for every dispatch. Listeners always receive the same
            // object, with type, pointer and dragShip overwritten each time.
            dragEvt = new DragEvent(string.Empty);
            // Starts empty, with the ship and level images hidden.
            Show(null);
        }

        private void BeginDrag(PointerEventData eventData)
        {
            // A running ship cannot be dragged. For an idle ship the icon goes half transparent
            // before BEGIN_DRAG is sent.
            if (ship.isRun)
            {
                return;
            }
            SetAlpha();
            dragEvt.type = "BEGIN_DRAG";
            dragEvt.pointer = eventData;
            dispatcher.DispatchEvent(dragEvt);
        }
        public void OnDrag(PointerEventData eventData)
        {
            if (ship.isRun)
            {
                return;
            }
            dragEvt.type = "ON_DRAG";
            dragEvt.pointer = eventData;
            dispatcher.DispatchEvent(dragEvt);
        }
        public void OnEndDrag(PointerEventData eventData)
        {
            if (ship.isRun)
            {
                return;
            }
            dragEvt.type = "END_DRAG";
            dragEvt.pointer = eventData;
            dispatcher.DispatchEvent(dragEvt);
        }


        private void Click(PointerEventData eventData)
        {
            // Clicks matter only for running ships. At newbieStep 4 an alert is shown instead of
            // dispatching CLICK_RETURN.
            if (!ship.isRun)
            {
                return;
            }
            if (Proxies.player.vo.newbieStep == 4)
            {
                Proxies.player.Alert(C.c("等待船只完成一次贸易"));
                return;
            }
            dragEvt.type = "CLICK_RETURN";
            dragEvt.pointer = eventData;
            dispatcher.DispatchEvent(dragEvt);
        }
        public void Show(ShipDetail ship,bool refreshFace=true)
        {
            this.ship = ship;
            // dragShip follows the shown ship even when the face is not refreshed, so later drag
            // events carry the current ship.
            dragEvt.dragShip = ship;
            // With refreshFace false, only the ship reference changes; sprites and visibility keep
            // their previous state.
            if (refreshFace)
            {
                if (ship == null)
                {
                    img.gameObject.SetActive(false);
                    lvImg.gameObject.SetActive(false);
                }
                else
                {
                    img.gameObject.SetActive(true);
                    img.sprite = Object.Instantiate(ship.data.res);
                    var sprites = Resources.LoadAll<Sprite>("ship");
                    // The level sprite is found by name: "shipNO_" plus shipsn as two digits, so
                    // shipsn 7 gives "shipNO_07". No match leaves lvImg with a null sprite. The
                    // folder is loaded again on every refresh.
                    Sprite face = sprites.FirstOrDefault(sprite => sprite.name == ("shipNO_" + ship.shipsn.ToString("00")));
                    lvImg.sprite = face;
                    lvImg.gameObject.SetActive(true);
                }
            }
        }

        public void SetAlpha()
        {
            img.color = alphaColor;
        }
        public void SetNormal()
        {
            img.color = normalColor;
        }

        /// <summary>
        /// Half alpha marks a running ship, and full white an idle one.
        /// </summary>
        public void RefreshRunning()
        {
            if (ship.isRun)
            {
                SetAlpha();
            }
            else
            {
                SetNormal();
            }
        }
    }
}
