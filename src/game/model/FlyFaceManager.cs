/*
 * Controls the floating ship face shown while a ship is dragged or moves between a box and another
 * point. Faces come from a ShipTopFacePool; currFace holds the one being dragged. BeginDragShip
 * must come before DragShip and the single-argument FeiToBox, which all use currFace. Handing a
 * face to a box, or ClearCurr, sets currFace back to null.
 */
using game.ui;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using managers.protobufvo;
using game.events;
using DG.Tweening;
using framwork.cc;
using managers;

namespace game.model
{
    public class FlyFaceManager
    {
        private ShipTopFacePool facePool;
        private RectTransform root;
        private GameEventDispather dispatcher;
        public ShipTopFace currFace;
        private List<ShipTopFace> currList = new List<ShipTopFace>();
        public FlyFaceManager(RectTransform root,GameEventDispather dispatcher, Transform parent)
        {
            this.root = root;
            this.dispatcher = dispatcher;
            facePool = new ShipTopFacePool(parent);
        }

        /// <summary>
        /// The face is given the source box's scale and placed at the pointer at once, so it
        /// appears under the finger on the first frame.
        /// </summary>
        public void BeginDragShip(DragEvent e, ShipFactoryBox box)
        {
            currFace = facePool.Pop(e.dragShip);
            currFace.gameObject.transform.localScale = box.transform.localScale;
            currList.Add(currFace);
            currFace.gameObject.transform.position = GetDragFacePos(e.pointer);
        }

        public void DragShip(DragEvent e)
        {
            currFace.gameObject.transform.position = GetDragFacePos(e.pointer);
        }

        /// <summary>
        /// Converts the pointer's screen position into a world point on the canvas root plane using
        /// the press camera; when the conversion fails it returns Vector3.one.
        /// </summary>
        private Vector3 GetDragFacePos(PointerEventData pointer)
        {
            Vector3 screenPoint;
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(dispatcher.root, pointer.position, pointer.pressEventCamera, out screenPoint))
            {
                return screenPoint;
            }
            return Vector3.one;
        }

        /// <summary>
        /// Hands the dragged face to the box's fly animation, then forgets it so a later ClearCurr
        /// cannot remove a face that is already flying.
        /// </summary>
        public void FeiToBox(ShipFactoryBox box,bool scaleAni=false)
        {
            currFace.gameObject.transform.localScale = box.transform.localScale;
            currFace.FeiToBox(box, scaleAni);
            currFace = null;
        }

        /// <summary>
        /// Pops a fresh face for the ship and replaces currFace with it, so any drag face still
        /// held would no longer be reachable here; the new face starts at startPos and is released
        /// once its flight begins.
        /// </summary>
        public void FeiToBox(ShipDetail ship, Vector3 startPos,ShipFactoryBox box,bool scaleAni=false)
        {
            currFace = facePool.Pop(ship);
            currFace.gameObject.transform.localScale = box.transform.localScale;
            currFace.gameObject.transform.position= startPos;
            currFace.FeiToBox(box, scaleAni);
            currFace = null;
        }

        public void ClearCurr()
        {
            if(currFace!= null)
            {
                currFace.Clear();
                currFace = null;
            }
        }
    }
}
