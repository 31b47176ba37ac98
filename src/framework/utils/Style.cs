/*
 * Helpers for rich-text tags, for swapping image materials to gray or blue shaders, and for
 * item-quality colors, plus named color constants used in text.
 */
using framework;
using framework.utils;
using UnityEngine;
using utils;

namespace framework.utils
{
    public class Style
    {
        public static string GM = "#FF155D";

        public static string SetColor(string str, string color)
        {
            // Produces Unity rich-text markup: SetColor("Lv 5", GM) gives "<color=#FF155D>Lv
            // 5</color>". The text only shows in color where rich text is enabled.
            string s = "<color=" + color + ">" + str + "</color>";
            return s;
        }
        public static string SetSize(string str, string size)
        {
            string s = "<size=" + size + ">" + str + "</size>";
            return s;
        }
        public static string SetBord(string str)
        {
            string s = "<b>" + str + "</b>";
            return s;
        }
        /// <summary>
        /// A new material is made unless the image already holds one named "UI/gray", or unless
        /// useNew forces it. Each new material belongs to this image alone, so setting _UseGray
        /// only changes this image.
        /// </summary>
        public static void SetGray(UnityEngine.UI.Image image, bool gray, bool useNew = false)
        {

            if (image.material.name != "UI/gray" || useNew)
            {
                image.material = new Material(Resources.Load<Shader>("UI/shader/gray"));

            }
            image.material.SetInt("_UseGray", gray ? 1 : 0);
        }

        public static void SetBlue(UnityEngine.UI.Image image, bool blue)
        {
            if (image.material.name != "UI/blue")
            {
                image.material = new Material(Resources.Load<Shader>("UI/shader/blue"));

            }
            // The blue shader is also switched through _UseGray.
            image.material.SetInt("_UseGray", blue ? 1 : 0);
        }

        public static void SetQualityBlue(UnityEngine.UI.Image image, int q, bool blue)
        {
            if (image.material.name != "UI/blue")
            {
                image.material = new Material(Resources.Load<Shader>("UI/shader/blue"));

            }

            // The quality's hex color, converted by UnityUtils.GetColor, sets the red, green and
            // blue scales of the blue shader.
            var color = UnityUtils.GetColor(GetQualityColor(q));
            image.material.SetInt("_UseGray", blue ? 1 : 0);
            image.material.SetFloat("_RScale", color.r);
            image.material.SetFloat("_GScale", color.g);
            image.material.SetFloat("_BScale", color.b);
        }

        /// <summary>
        /// Qualities 1 to 7 each map to a color, with 6 using the strength constant. Any other
        /// value, such as 0 or 8, falls back to the quality-1 gray.
        /// </summary>
        public static string GetQualityColor(int quality)
        {
            switch (quality)
            {
                case 1:
                    return "#D9D9D9";
                case 2:
                    return "#00FF00";
                case 3:
                    return "#00CCFF";
                case 4:
                    return "#FF00FF";
                case 5:
                    return "#FF6633";
                case 6:
                    return strength;
                case 7:
                    return "#FF3366";
                default:
                    return "#D9D9D9";

            }
        }
        public const string rolename = "#04d1ff";
        public const string server = "#ffdb66";
        public const string extraNum = "#00FF00";
        public const string extra = "#00FF00";
        public const string less = "#FF0000";
        public const string normal = "#ffffff";
        public const string prominent = "#DFAC59";
        public const string money = "#DDDDDDFF";
        public const string tongbao = "#FFEB64FF";
        public const string honor = "#82E600FF";
        public const string Private = "#FF00FFFF";
        public const string strength = "#FFFF00";
    }
}
