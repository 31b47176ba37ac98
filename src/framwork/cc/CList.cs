/*
 * Builds the language entries on the first read of list and keeps them in _list, so every later
 * read returns that same array. Each entry pairs a type with a display name and the SystemLanguage
 * values that lead to it; both ChineseSimplified and Chinese lead to the first entry.
 */
using UnityEngine;

namespace framwork.cc
{
    partial class C
    {
        /// <summary>
        /// The languages offered, in tab order, with the system languages that pick each.
        /// </summary>
        public static CItem[] list
        {
            get
            {
                if (_list == null)
                {
                    _list = new CItem[]
                    {
                        new CItem { type = CHS, name = "简体中文", list = new[] { SystemLanguage.ChineseSimplified, SystemLanguage.Chinese } },
                        new CItem { type = CHT, name = "繁體中文", list = new[] { SystemLanguage.ChineseTraditional } },
                        new CItem { type = EN, name = "English", list = new[] { SystemLanguage.English } },
                    };
                }
                return _list;
            }
        }
    }
}
