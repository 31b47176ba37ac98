/*
 * Forwards pointer events on a UI object to assignable callbacks; callbacks left unset are
 * skipped.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

namespace framework.gui
{
    public class UIDragObject : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        public Action<PointerEventData> beginDrag;
        public Action<PointerEventData> drag;
        public Action<PointerEventData> endDrag;
        public Action<PointerEventData> click;

        /// <summary>
        /// beginDrag and endDrag fire on press and release, so they run even for a tap with no
        /// movement. drag fires only while the pointer moves, and click follows a release that
        /// lands on the same object.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            if (beginDrag != null)
            {
                beginDrag(eventData);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (drag != null)
            {
                drag(eventData);
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (endDrag != null)
            {
                endDrag(eventData);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (click != null)
            {
                click(eventData);
            }
        }
    }
}
