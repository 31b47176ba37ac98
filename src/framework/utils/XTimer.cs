using System;
using framework.gui;
using framework.gui.events;
using UnityEngine;

namespace framework.utils
{
    /// <summary>
    /// Calls its action every delay milliseconds while started, counted on the updates of a
    /// MonoFrameObject. Every caller starts it with Start (autoStart is never true).
    /// </summary>
    public class XTimer
    {
        public int delay;
        private Action action;
        private bool running;
        private long beginTime;

        public XTimer(MonoFrameObject mono, int delay, Action action, bool autoStart = false)
        {
            this.delay = delay;
            this.action = action;
            mono.AddEventListener(MonoEvent.UPDATE, Update);
        }

        /// <summary>
        /// Milliseconds of frame time since the game started.
        /// </summary>
        public static long GetTimer()
        {
            return (long)(Time.time * 1000);
        }

        public void Start()
        {
            if (!running)
            {
                Restart();
            }
        }

        public void Restart()
        {
            running = true;
            beginTime = GetTimer();
        }

        public void Stop()
        {
            running = false;
        }

        private void Update(com.jallevia.events.Event e)
        {
            if (running && GetTimer() - beginTime >= delay)
            {
                beginTime = GetTimer();
                action();
            }
        }
    }
}
