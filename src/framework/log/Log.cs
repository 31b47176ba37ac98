/*
 * C logs a message with the local time appended, for example "loaded (14:03:07 045)".
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace framework.log
{
    public class Log
    {

        // 自己做的测试方便时间记录
        public static void  C(string v)
        {
            DateTime now = DateTime.Now;
            Debug.Log(v + " " + now.ToString("(HH:mm:ss fff)"));
        }
    }
}
