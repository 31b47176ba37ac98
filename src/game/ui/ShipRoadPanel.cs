/*
 * Maps taps on the road to city indices and tracks the ships sailing on roads. The constructor
 * collects every child of city as a RectTransform in child order and builds a RunningShipPool from
 * the parents and three city coordinates. Run takes a pooled RunningShip for a ship and road index
 * and records it in shipList. ClearShip removes and clears it again, matching by ship reference.
 * RefreshSpd and SetFillRayCast forward to every tracked ship.
 */
using framework.utils;
using game.events;
using game.model;
using managers.protobufvo;
using System.Collections.Generic;
using UnityEngine;
using utils;

namespace game.ui
{
    public class ShipRoadPanel
    {
        private RunningShipPool pool;
        private GameObject roadBtn;
        private List<RectTransform> cityList;
        private List<RunningShip> shipList;
        public Transform parent;
        public ShipRoadPanel(Transform city, Transform road,Transform parent,Transform unloadParent, GameEventDispather dispatcher)
        {
            this.parent = parent;

            shipList = new List<RunningShip>();
            int len = city.childCount;
            cityList = new List<RectTransform>(len);
            for (int i = 0; i < len; i++)
            {
                RectTransform t = city.GetChild(i).GetComponent<RectTransform>();
                cityList.Add(t);
            }
            // Packs three values into one Vector3: city 0's x, city 1's y and city 2's y. This
            // requires at least three city children.
            Vector3 fillSixPos = new Vector3(cityList[0].position.x, cityList[1].position.y, cityList[2].position.y);

            roadBtn = road.gameObject;
            pool = new RunningShipPool(parent, unloadParent, fillSixPos, dispatcher);
        }

        /// <summary>
        /// Returns -1 unless the hit object is the road. Otherwise it returns the index of the city
        /// whose anchoredPosition is nearest hitPos. With cities at (0,0) and (100,0), a hit at
        /// (70,0) gives 1. Ties keep the lower index, and an empty city list gives 0.
        /// </summary>
        public int GetRoad(GameObject hitObj,Vector2 hitPos)
        {
            if (hitObj.gameObject != roadBtn)
            {
                return -1;
            }
            float maxDis = float.MaxValue;
            int minNo = 0;
            for (int i = 0; i < cityList.Count; i++)
            {
                RectTransform city = cityList[i];
                float hitCityDist = Vector2.Distance(hitPos, city.anchoredPosition);
                if (hitCityDist < maxDis)
                {
                    maxDis = hitCityDist;
                    minNo = i;
                }
            }
            return minNo;
        }

        public int GetRandomRoad()
        {
            return XMath.GetRandom(0, cityList.Count);
        }

        public void Run(ShipDetail ship,int roadid,bool fast)
        {
            // roadid selects the road inside the pool; fast sets useFast on the running ship.
            var runShip = pool.Pop(ship, roadid);
            runShip.useFast = fast;
            shipList.Add(runShip);
        }

        /// <summary>
        /// Removes only the first entry for this ship, clears it and returns its world position as
        /// read after Clear. Returns Vector3.zero when the ship is not tracked.
        /// </summary>
        public Vector3 ClearShip(ShipDetail ship)
        {
            for (int i = 0; i < shipList.Count; i++)
            {
                RunningShip running = shipList[i];
                if (running.ship == ship)
                {
                    shipList.RemoveAt(i);
                    running.Clear();
                    return running.gameObject.transform.position;
                }
            }
            return Vector3.zero;
        }

        public void RefreshSpd()
        {
            foreach (var running in shipList)
            {
                running.RefreshSpd();
            }
        }

        public void SetFillRayCast(bool b)
        {
            foreach (var running in shipList)
            {
                running.SetFillRayCast(b);
            }
        }
    }
}
