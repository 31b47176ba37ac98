/*
 * Queues actions and runs them on the next UPDATE event of the MonoFrameObject given to the
 * constructor. Update swaps in a new list before running the batch, so actions queued while the
 * batch runs wait for the following update.
 */
using System;
using System.Collections.Generic;
using framework.gui;
using framework.gui.events;

namespace framework.utils
{
    /// <summary>
    /// Runs actions on the next update of a MonoFrameObject.
    /// </summary>
    public class XLater
    {
        private List<Action> list = new List<Action>();

        public XLater(MonoFrameObject mono)
        {
            mono.AddEventListener(MonoEvent.UPDATE, Update);
        }

        public void CallLater(Action action)
        {
            list.Add(action);
        }

        private void Update(com.jallevia.events.Event e)
        {
            if (list.Count == 0)
            {
                return;
            }
            var calls = list;
            list = new List<Action>();
            foreach (var call in calls)
            {
                call();
            }
        }
    }
}
