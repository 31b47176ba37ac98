using UnityEngine;

namespace utils
{
    public static class UnityHelper
    {
        /// <summary>
        /// The screen point scaled to a screen 720 high.
        /// </summary>
        public static Vector2 GetGenScreenPos(Vector2 pos)
        {
            return pos * (720f / Screen.height);
        }
    }
}
