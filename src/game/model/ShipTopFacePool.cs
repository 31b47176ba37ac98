/*
 * Recycles feiFace prefab instances that are shown for ships, all created under one parent. Pop
 * hands out a face and wakes it for a ship. Push marks the face as pooled and puts it to sleep,
 * but it stays in the list for reuse.
 */
using game.model;
using UnityEngine;
using System.Collections.Generic;
using game.ui;
using utils;
using UnityEngine.UI;
using managers;
using managers.protobufvo;
using game.model;

namespace game.model
{
    public class ShipTopFacePool
    {
        private GameObject baseObj;
        private Transform parent;
        public List<ShipTopFace> pool = new List<ShipTopFace>();
        public ShipTopFacePool(Transform parent)
        {
            this.parent = parent;
            baseObj = Resources.Load("Prefab/feiFace") as GameObject;
        }
        protected ShipTopFace CreateNewPoolObject()
        {
            GameObject obj = GameObject.Instantiate(baseObj, parent);
            ShipTopFace o = new ShipTopFace(obj);
            o.inPool = true;
            o.Sleep();
            o.pool = this;
            return o;
        }
        /// <summary>
        /// The search goes in three steps: first a pooled face still bound to the same ship, then a
        /// pooled face with no ship, and only then a new instance added to the list. Checking for
        /// the same ship first means a ship gets back the face object it used before.
        /// </summary>
        public virtual ShipTopFace Pop(ShipDetail ship)
        {
            ShipTopFace o = null;
            for (int i = 0; i < pool.Count; i++)
            {
                ShipTopFace temp = pool[i];
                if (temp.inPool && temp.ship == ship)
                {
                    o = temp;
                    break;
                }
            }
            if (o == null)
            {
                for (int i = 0; i < pool.Count; i++)
                {
                    ShipTopFace p = pool[i];
                    if (p.inPool && p.ship == null)
                    {
                        o = p;
                        break;
                    }
                }
            }
            if (o == null)
            {
                o = CreateNewPoolObject();
                pool.Add(o);
            }
            o.inPool = false;
            o.WakeUp(ship);
            return o;
        }
        public virtual void Push(ShipTopFace poolObject)
        {
            poolObject.inPool = true;
            poolObject.Sleep();
        }
    }
}
