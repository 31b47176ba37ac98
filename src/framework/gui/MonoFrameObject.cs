/*
 * Relays Unity's per-frame Update callback to listeners as a MonoEvent.UPDATE event.
 */
using com.jallevia.events;
using framework.gui.events;
using framework.utils;
using UnityEngine;

namespace framework.gui
{
    public class MonoFrameObject : MonoEventDispatcher
    {
        public MonoFrameObject()
        {
        }

        void Update()
        {
            DispatchEvent(MonoEvent.UPDATE);
        }
    }
}
