/*
 * Gives Unity components Flash-style events by holding an EventDispatcher, and every method
 * forwards straight to it.
 */
using com.jallevia.events;
using System;
using UnityEngine;

namespace framework.utils
{
    public class MonoEventDispatcher : MonoBehaviour
    {
        /// <summary>
        /// Each component gets its own instance. Because the field is public, other code can add
        /// listeners to it or fire events on it directly.
        /// </summary>
        public EventDispatcher dispatcher = new EventDispatcher();

        public MonoEventDispatcher()
        {
        }

        public void AddEventListener(string type, Action<com.jallevia.events.Event> listener)
        {
            this.dispatcher.AddEventListener(type, listener);
        }

        public void RemoveEventListener(string type, Action<com.jallevia.events.Event> listener)
        {
            this.dispatcher.RemoveEventListener(type, listener);
        }

        public void RemoveAllListener()
        {
            this.dispatcher.RemoveAllListener();
        }

        public void DispatchEvent(com.jallevia.events.Event e)
        {
            this.dispatcher.DispatchEvent(e);
        }

        public void DispatchEvent(string type)
        {
            this.dispatcher.DispatchEvent(type);
        }
    }
}
