/*
 * Static helpers for child components, hex colors, times and vectors. GetChild is an extension
 * method on Transform, which UIItem relies on.
 */
using System;
using System.Globalization;
using framework.utils;
using UnityEngine;

namespace utils
{
    public static class UnityUtils
    {
        /// <summary>
        /// The component T on the child at path, or null when there is none.
        /// </summary>
        public static T GetChild<T>(this Transform transform, string path)
        {
            Transform child = transform.Find(path);
            // A missing child and a child that has no T component both come back as null.
            return child == null ? default(T) : child.GetComponent<T>();
        }

        /// <summary>
        /// "#RRGGBB", opaque.
        /// </summary>
        public static Color GetColor(string hex)
        {
            // Needs six hex digits after any leading '#': fewer throw from Substring, and any
            // digits past six are ignored. For example, "#FF8000" gives (1, 0.502, 0, 1).
            string s = hex.TrimStart('#');
            float r = int.Parse(s.Substring(0, 2), NumberStyles.HexNumber) / 255f;
            float g = int.Parse(s.Substring(2, 2), NumberStyles.HexNumber) / 255f;
            float b = int.Parse(s.Substring(4, 2), NumberStyles.HexNumber) / 255f;
            return new Color(r, g, b, 1f);
        }

        public static double ConvertDateTimeInt(DateTime time)
        {
            return TimeFormatter.ConvertDateTimeInt(time);
        }

        public static Vector2 Offset(Vector2 v, float x, float y)
        {
            return new Vector2(v.x + x, v.y + y);
        }

        public static Vector2 Clone(this Vector2 v)
        {
            return new Vector2(v.x, v.y);
        }
    }
}
