/*
 * Exposes click and press on a UI object as parameterless callbacks, dropping the event data.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;


namespace framework.gui
{
    public class UIInteractiveObject : MonoBehaviour, IPointerDownHandler, IPointerClickHandler, IEndDragHandler, IDragHandler
    {
        public Action onClick;
        public Action onPointerDown;

        public void OnPointerDown(PointerEventData eventData)
        {
            if (onPointerDown != null)
            {
                onPointerDown();
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (onClick != null)
            {
                onClick();
            }
        }

        /// <summary>
        /// The empty drag handlers still make this object the drag target, so drags that start on
        /// it are not passed up to a parent such as a ScrollRect.
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
        }

        public void OnDrag(PointerEventData eventData)
        {
        }
    }
}
