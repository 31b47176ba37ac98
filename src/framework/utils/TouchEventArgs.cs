/*
 * Carries a touch position, converted by UnityHelper.GetGenScreenPos, and a movement distance.
 */
using UnityEngine;
using utils;

/// <summary>
/// 针对触屏事件
/// </summary>
namespace framework.utils
{
    public class TouchEventArgs : System.EventArgs
    {
        //用屏幕坐标， 屏幕高固定为 720
        public Vector2 touchedPos;

        /// <summary>
        /// Stored as passed in, with no conversion.
        /// </summary>
        public float twoMvDis;

        public TouchEventArgs(Vector2 pos, float mvDis)
        {
            touchedPos = UnityHelper.GetGenScreenPos(pos);
            twoMvDis = mvDis;
        }

        public override string ToString()
        {
            return string.Format("touchedPos: {0}\t twoMvDis: {1}", touchedPos, twoMvDis);
        }
    }
}
