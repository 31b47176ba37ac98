/*
 * Holds a reference resolution and notch height, and maps world positions to local points on a
 * canvas.
 */
using UnityEngine;

namespace framework.gui
{
    public class ScreenSize
    {
        public static Vector2 Resolution = new Vector2(1920f, 1080f);
        //刘海的高度
        public static int Notch = 150;

        public static Vector3 WorldToUIPoint(Canvas canvas, Vector3 position)
        {
            Vector2 v;
            // Needs canvas.worldCamera to be set; the returned Vector2 becomes a Vector3 with z 0.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform,
                canvas.worldCamera.WorldToScreenPoint(position), canvas.worldCamera, out v);


            return v;
        }
    }
}
