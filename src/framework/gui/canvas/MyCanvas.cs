/*
 * Wraps a GameObject's Canvas to map world positions into canvas-local UI coordinates. It also
 * works out, once at construction, the centred area of the canvas that has the aspect ratio of
 * ScreenSize.Resolution.
 */
using UnityEngine;
using UnityEngine.UI;
using utils;

namespace framework.gui.canvas
{
    public class MyCanvas
    {
        public GameObject gameObject;
        public Canvas canvas;
        protected MonoEventObject mono;
        public Transform transform;
        public Rect size1080P;

        public MyCanvas(GameObject gameObject)
        {
            this.gameObject = gameObject;
            transform = gameObject.transform;
            this.canvas = gameObject.transform.GetComponent<Canvas>();
            size1080P = Get1080PSacleSize();
        }

        /// <summary>
        /// Projects through canvas.worldCamera to screen space, then into the canvas RectTransform.
        /// The Vector2 result converts to a Vector3 with z 0.
        /// </summary>
        public Vector3 WorldToUIPoint(Vector3 position)
        {
            Vector2 v;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, canvas.worldCamera.WorldToScreenPoint(position), canvas.worldCamera, out v);
            return v;
        }

        /// <summary>
        /// If a &gt; b the canvas is narrower than the reference, so the height shrinks and the
        /// area is centred vertically. For example, with a 1920x1080 reference and a 1440x1080
        /// canvas, the height becomes 810 and the offset y is 135. If a &lt; b the width shrinks
        /// instead. Equal ratios give the whole canvas.
        /// </summary>
        private Rect Get1080PSacleSize()
        {
            float a = ScreenSize.Resolution.x / canvas.pixelRect.size.x;
            float b = ScreenSize.Resolution.y / canvas.pixelRect.size.y;
            float c = ScreenSize.Resolution.x / ScreenSize.Resolution.y;
            var d = new Vector2();
            Vector2 size = canvas.pixelRect.size.Clone();
            if (a > b)
            {
                size.y = size.x / c;
                d.y = (canvas.pixelRect.height - size.y) / 2;
            }
            else if (a < b)
            {
                size.x = size.y * c;
                d.x = (canvas.pixelRect.width - size.x) / 2;
            }
            Rect rect = new Rect(d, size);
            return rect;
        }
    }
}
