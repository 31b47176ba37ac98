using com.jallevia.events;
using framework.gui;
using framework.gui.events;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace framework.utils
{
    /// <summary>
    /// For frame items, beginTime counts elapsed frames and time is a frame count. Otherwise both
    /// are in seconds.
    /// </summary>
    class TimeItem
    {
        public float beginTime;
        public float time;
        public Action call;
        public bool useFrame;
    }

    /// <summary>
    /// 替代Mono_Core的功能，利用frameObj的Update来实现
    /// </summary>
    public class Delay
    {

        private List<TimeItem> itemList;

        private List<TimeItem> del;
        private string name;

        public Delay(MonoFrameObject mono)
        {
            itemList = new List<TimeItem>(20);
            del = new List<TimeItem>();
            mono.AddEventListener(MonoEvent.UPDATE, Update);
        }

        //延迟执行
        public void SetTimeOut(Action call, float delay, bool useFrame = false)
        {
            // A zero or negative delay runs the call at once, before SetTimeOut returns.
            if (delay <= 0)
            {
                call();
            }
            else
            {
                TimeItem item = new TimeItem();
                // A frame item fires on the Update where its count reaches delay, so 2.5 fires on
                // the third Update.
                item.beginTime = useFrame ? 0 : Time.time;
                item.time = delay;
                item.call = call;
                item.useFrame = useFrame;
                itemList.Add(item);
            }
        }

        public void ClearTimeOut()
        {
            itemList.Clear();
        }

        private void Update(com.jallevia.events.Event e)
        {
            if (del.Count > 0)
            {
                del.Clear();
            }

            for (int i = 0; i < itemList.Count; i++)
            {
                TimeItem item = itemList[i];
                if (item.useFrame)
                {
                    ++item.beginTime;
                    if (item.beginTime >= item.time)
                    {
                        del.Add(item);
                    }
                }
                else
                {
                    // Time.time is scaled, so timed items stall while timeScale is 0, but frame
                    // items keep counting.
                    if (Time.time - item.beginTime >= item.time)
                    {
                        del.Add(item);
                    }
                }
            }

            // Due items are collected first so that callbacks can add timeouts without disturbing
            // the loop above. New items wait for the next Update. Each item is removed before its
            // call, so a throwing callback is not run again, and an item cleared by an earlier call
            // is not run at all.
            for (int i = 0; i < del.Count; i++)
            {
                TimeItem item = del[i];
                if (itemList.Remove(item))
                {
                    item.call.Invoke();
                }
            }
        }
    }
}
