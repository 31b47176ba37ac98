/*
 * Reuses merge-effect objects built from one prefab loaded on construction. Pop takes the first
 * idle entry or instantiates a new one and adds it to the list; Push marks it idle and puts it to
 * sleep. The list only grows, so its size is the largest number of effects active at once.
 */
using System.Collections.Generic;
using game.ani;
using UnityEngine;
using UnityEngine.UI;
using game.ui;

namespace game.model
{
    public class MergeAniPool
    {
        GameObject baseObj;
        private List<MergeAni> pool = new List<MergeAni>();

        public MergeAniPool()
        {
            baseObj = Resources.Load("Prefab/ani/comboShip") as GameObject;
        }

        protected MergeAni CreateNewPoolObject()
        {
            GameObject go = GameObject.Instantiate(baseObj);
            var po = new MergeAni(go);
            // New objects are created idle and asleep; Pop then marks them busy and wakes them.
            po.inPool = true;
            po.Sleep();
            po.pool = this;
            return po;
        }

        public virtual MergeAni Pop(ShipFactoryBox box)
        {
            MergeAni newPoolObject = null;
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
            newPoolObject.WakeUp(box);
            return newPoolObject;
        }

        public virtual void Push(MergeAni poolObject)
        {
            poolObject.inPool = true;
            poolObject.Sleep();
        }
    }
}
