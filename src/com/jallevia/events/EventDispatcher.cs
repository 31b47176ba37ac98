/*
 * Keeps one ordered listener list per event type string and hands each dispatched event to every
 * listener registered for its type; a type with no list is ignored.
 */
using System;
using System.Collections.Generic;

namespace com.jallevia.events
{
    /// <summary>
    /// Calls the listeners of an event's type in the order they were added. A listener may add or
    /// remove listeners, itself included, while the event is dispatched.
    /// </summary>
    public class EventDispatcher
    {
        private Dictionary<string, List<Action<Event>>> listeners = new Dictionary<string, List<Action<Event>>>();

        public void AddEventListener(string type, Action<Event> listener)
        {
            List<Action<Event>> list;
            if (!listeners.TryGetValue(type, out list))
            {
                list = new List<Action<Event>>();
                listeners[type] = list;
            }
            // Delegate equality treats the same method on the same target as a duplicate, so
            // adding it again keeps one entry at its first position.
            if (!list.Contains(listener))
            {
                list.Add(listener);
            }
        }

        public void RemoveEventListener(string type, Action<Event> listener)
        {
            List<Action<Event>> list;
            if (listeners.TryGetValue(type, out list))
            {
                list.Remove(listener);
            }
        }

        public void RemoveAllListener()
        {
            listeners.Clear();
        }

        public void DispatchEvent(Event e)
        {
            List<Action<Event>> list;
            if (!listeners.TryGetValue(e.type, out list))
            {
                return;
            }
            // Because this walks a copy, a listener added during dispatch first runs on the next
            // event, and one removed now is still called this time.
            foreach (var listener in list.ToArray())
            {
                listener(e);
            }
        }

        public void DispatchEvent(string type)
        {
            DispatchEvent(new Event(type));
        }
    }
}
