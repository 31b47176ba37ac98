/*
 * Pools money-gain animations. Each pooled entry combines three instances: a money animation under
 * aniParent, and two times animations placed in the iconG and txtG children of the second parent.
 * Pop reuses the first sleeping entry or builds a new one, then wakes it with an amount and a
 * position. Push only marks the entry free and sleeps it, leaving it in the list.
 */
using game.model;
using UnityEngine;
using System.Collections.Generic;
using game.ui;
using utils;

namespace game.model
{
    public class TimesMoneyAniPool
    {
        private GameObject baseTimesAni;
        private GameObject baseMoneyAni;
        private GameObject baseTimesAni1;
        private GameObject baseTimesAni2;
        private Transform aniParent;
        private Transform txtG;
        private Transform iconG;
        private List<TimesMoneyAni> pool = new List<TimesMoneyAni>();
        public TimesMoneyAniPool(Transform aniParent,Transform timesAniParent)
        {
            baseTimesAni1 = Resources.Load("Prefab/ani/timesAni1") as GameObject;
            baseTimesAni2 = Resources.Load("Prefab/ani/timesAni2") as GameObject;
            baseMoneyAni = Resources.Load("Prefab/ani/shipMoneyAni") as GameObject;
            this.aniParent = aniParent;
            // Both child groups must exist under timesAniParent, because CreateNewPoolObject
            // instantiates into them.
            txtG = timesAniParent.Find("txtG");
            iconG = timesAniParent.Find("iconG");
        }
        protected TimesMoneyAni CreateNewPoolObject()
        {
            GameObject obj = GameObject.Instantiate(baseMoneyAni, aniParent);
            GameObject obj1 = GameObject.Instantiate(baseTimesAni1, iconG);
            GameObject obj2 = GameObject.Instantiate(baseTimesAni2, txtG);
            TimesMoneyAni o = new TimesMoneyAni(obj,obj1,obj2);
            o.inPool = true;
            o.Sleep();
            o.pool = this;
            return o;
        }
        /// <summary>
        /// Any pooled entry will do, so the first one found with inPool set is taken. The list only
        /// grows when every entry is in use.
        /// </summary>
        public virtual TimesMoneyAni Pop(Value money,Vector2 pos)
        {
            TimesMoneyAni o = null;
            for (int i = 0; i < pool.Count; i++)
            {
                TimesMoneyAni temp = pool[i];
                if (temp.inPool)
                {
                    o = temp;
                    break;
                }
            }
            if (o == null)
            {
                o = CreateNewPoolObject();
                pool.Add(o);
            }
            o.inPool = false;
            o.WakeUp(money, pos);
            return o;
        }
        public virtual void Push(TimesMoneyAni poolObject)
        {
            poolObject.inPool = true;
            poolObject.Sleep();
        }
    }
}
