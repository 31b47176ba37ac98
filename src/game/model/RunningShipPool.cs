/*
 * Reuses moving ship objects for the road panel. Each entry pairs a ship instance under parent
 * with a fill instance under unloadParent, and both share the center line and the dispatcher
 * passed in. Pop returns the first idle entry or builds and appends one, then wakes it for the
 * given ship and road; Push marks it idle and sleeps it, leaving it in the list for reuse. The
 * list never shrinks.
 */
using System.Collections.Generic;
using UnityEngine;
using managers.protobufvo;
using game.ui;
using UnityEngine.UI;
using game.events;
using com.jallevia.events;
using managers;

namespace game.model
{
    public class RunningShipPool
    {
        GameObject baseObj;
        GameObject baseFillObj;
        Transform parent;
        Transform unloadParent;
        Vector3 centerLine;
        GameEventDispather dispatcher;
        private List<RunningShip> pool = new List<RunningShip>();

        public RunningShipPool(Transform parent, Transform unloadParent,  Vector3 centerLine, GameEventDispather dispatcher)
        {
            this.parent = parent;
            this.unloadParent = unloadParent;
            this.centerLine = centerLine;
            this.dispatcher = dispatcher;
            baseObj = Resources.Load("Prefab/runningShip") as GameObject;
            baseFillObj = Resources.Load("Prefab/fill") as GameObject;
        }

        protected RunningShip CreateNewPoolObject()
        {
            GameObject go = GameObject.Instantiate(baseObj, parent);
            GameObject goFill = GameObject.Instantiate(baseFillObj, unloadParent);
            // The back-reference to this pool lets the ship object return itself when it is done.
            var po = new RunningShip(go, goFill, centerLine, dispatcher);
            po.inPool = true;
            po.Sleep();
            po.pool = this;
            return po;
        }

        public virtual RunningShip Pop(ShipDetail ship,int roadid)
        {
            RunningShip newPoolObject = null;
            // A linear scan for the first idle entry; its cost grows with the largest number of
            // ships that were ever running at once.
            foreach (var poolObject in pool)
            {
                if (poolObject.inPool)
                {
                    newPoolObject = poolObject;
                    break;
                }
            }
            if (newPoolObject == null)
            {
                newPoolObject = CreateNewPoolObject();
                pool.Add(newPoolObject);
            }
            newPoolObject.inPool = false;
            newPoolObject.WakeUp(ship,roadid);
            
            return newPoolObject;
        }

        public virtual void Push(RunningShip poolObject)
        {
            poolObject.inPool = true;
            poolObject.Sleep();
        }
    }
}
