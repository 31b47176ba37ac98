/*
 * Formats whole-second counts as zero-padded clock strings. It also converts between DateTime and
 * milliseconds counted from the epoch as shifted into the current time zone.
 */
using System;
using UnityEngine;

namespace framework.utils
{
    public class TimeFormatter
    {
        public TimeFormatter()
        {
        }

        /// <summary>
        /// Hours are not wrapped, so 90061 seconds gives "25:01".
        /// </summary>
        public static string hhmm(int second)
        {
            string strhour = string.Format("{0:00}", Mathf.FloorToInt(second / 3600f));
            string str2 = string.Format("{0:00}", Mathf.FloorToInt((second % 3600f) / 60f));
            return (strhour + ":" + str2);
        }

        /// <summary>
        /// Minutes are not wrapped, so 3725 gives "62:05".
        /// </summary>
        public static string mmss(int second)
        {
            string str = string.Format("{0:00}", Mathf.FloorToInt(second / 60f));
            string str2 = string.Format("{0:00}", second % 60);
            return (str + ":" + str2);
        }

        /// <summary>
        /// For example, 3725 gives "01:02:05".
        /// </summary>
        public static string hhmmss(int second)
        {
            string str = string.Format("{0:00}", Mathf.FloorToInt(second / 3600f));
            string str2 = string.Format("{0:00}", Mathf.FloorToInt((second % 3600f) / 60f));
            string str3 = string.Format("{0:00}", (second % 3600) % 60);
            return ((str + ":" + str2) + ":" + str3);
        }

        /// <summary>
        /// Integer division gives whole days. Only more than one day returns the bare count, so
        /// 100000 seconds (one day) gives "27:46" while 172800 gives "2".
        /// </summary>
        public static string DayOrHM(int second)
        {
            int num = (second / 60) / 60 / 24;
            if (num > 1)
            {
                return num.ToString();
            }
            return hhmm(second);
        }

        public static DateTime ConvertIntDateTime(double d)
        {
            DateTime time2 = new DateTime(1970, 1, 1);
            DateTime time = TimeZone.CurrentTimeZone.ToLocalTime(time2).AddMilliseconds(d);
            return time;
        }

        /// <summary>
        /// Inverse of ConvertIntDateTime, measured from the same shifted epoch.
        /// </summary>
        public static double ConvertDateTimeInt(DateTime time)
        {
            DateTime time2 = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            double num = (time - time2).TotalMilliseconds;
            return num;
        }
    }
}
