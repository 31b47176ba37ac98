/*
 * Holds the current language's translation table, loaded from a Resources text file, and the set
 * of LocalTextFiled components to refresh on a switch. ChangeLanguage reloads the table through
 * Init and then calls RefreshKey on every bound field. GetLocalTxt maps a key to its translation,
 * or returns the key unchanged when no table is loaded or the key is absent. GetNormalLang picks a
 * language code from the system language.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using System.IO;

namespace framwork.cc
{
    partial class C
    {

        public static string CHS = "chs";
        public static string CHT = "cht";
        public static string EN = "en";

        static string sep = new string(Convert.ToChar(3), 1);

        static string wrap = "\n\r";

        static CItem[] _list;

        public static string currLang;

        static Dictionary<string, string> langDict;

        public static List<LocalTextFiled> txtList = new List<LocalTextFiled>();
        public static void ChangeLanguage(string lang)
        {
            // The reload and refresh happen only when the language actually changes, and fields
            // refresh only after the new table is in place.
            if (currLang != lang)
            {
                Init(lang);
                foreach (var item in txtList)
                {
                    item.RefreshKey();
                }
            }

            currLang = lang;
        }
        public static string c(string v)
        {
            return GetLocalTxt(v);
        }

        public static string GetLocalTxt(string v)
        {
            if (langDict == null) { return v; }
            return langDict.ContainsKey(v) ? langDict[v] : v;
        }
        static void Init(string lang)
        {
            Debug.Log(framework.utils.Style.SetColor("切换语言:" + lang, "#990000"));
            TextAsset txt = Resources.Load<TextAsset>("Local/" + Path.Combine(lang, "lang"));
            string content = UnityEngine.Object.Instantiate(txt).text;
            char[] wrapC = wrap.ToCharArray();
            char[] sepC = sep.ToCharArray();

            // Splitting on \n and \r separately turns each \r\n line break into an empty entry,
            // which the loop skips. Each remaining line is a key, the separator and a value; a
            // repeated key keeps its last value.
            var columns = content.Split(wrapC);
            langDict = new Dictionary<string, string>(columns.Length);
            for (int i = 0; i < columns.Length; i++)
            {
                var v = columns[i];
                if (string.IsNullOrEmpty(v)) { continue; }
                var vv = v.Split(sepC);
                langDict[vv[0]] = vv[1];
            }
        }

        public static void Bind(LocalTextFiled txt)
        {
            if (!txtList.Contains(txt))
            {
                txtList.Add(txt);
            }
        }
        public static void Unbind(LocalTextFiled txt)
        {
            txtList.Remove(txt);
        }

        public static string GetNormalLang()
        {
            SystemLanguage l = Application.systemLanguage;
            // The first entry whose language list contains the system language wins; with no
            // match, English is used.
            foreach (var item in list)
            {
                if (item.list.Contains(l))
                {
                    return item.type;
                }
            }
            return EN;
        }

    }
    class CItem
    {
        public string type;
        public string name;
        public SystemLanguage[] list;
    }
}
