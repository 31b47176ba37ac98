/*
 * Links a plain EventDispatcher to a GameObject. UpdateGameObject attaches a MonoEventObject that
 * points back to this dispatcher, and coroutines then run on that component.
 */
using com.jallevia.events;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace framework.gui
{
    public class MonoObject : EventDispatcher
    {
        public MonoEventObject eventObj;

        public MonoObject()
        {

        }

        public void UpdateGameObject(GameObject gameObject)
        {
            eventObj = gameObject.AddComponent<MonoEventObject>();
            eventObj.dispatcher = this;
        }

        /// <summary>
        /// Needs eventObj to be set first, as UpdateGameObject does.
        /// </summary>
        public void StartCoroutine(IEnumerator beginLoad)
        {
            eventObj.StartCoroutine(beginLoad);
        }
    }
}
