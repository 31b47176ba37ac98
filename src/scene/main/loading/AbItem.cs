/*
 * Parses an entry of the form name_md5-size into its parts and compares entries on all three.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
namespace scene.main.loading
{
    public class AbItem
    {
        public static string PATH = Path.Combine(Application.persistentDataPath, "ab");
        public static string PATH_STREAMING = Path.Combine(Application.streamingAssetsPath, "ab");
        public const string SEP = "-"; //一、二级的分隔符        
        public const string MD5_SEP = "_";
        public string res;
        public string md5;
        public long size;
        public bool isStreaming;
        public string fullName;
        public string name;
        public AbItem(string info)
        {
            // For example, "ui_ab12-2048" gives res "ui_ab12", size 2048, name "ui" and md5
            // "ab12". Only text before the first separator is kept. A missing size stays 0 and a
            // missing md5 stays null, and a non-numeric size makes long.Parse throw.
            string[] arr = Regex.Split(info, SEP);
            res = arr[0];
            if (arr.Length > 1)
            {
                size = long.Parse(arr[1]);
            }
            arr = Regex.Split(res, MD5_SEP);
            name = arr[0];
            if (arr.Length > 1)
            {
                md5 = arr[1];
            }
        }

        public bool IsSame(AbItem ab)
        {
            // Two null md5 values count as equal.
            return name == ab.name && md5 == ab.md5 && size == ab.size;
        }

    }
}
