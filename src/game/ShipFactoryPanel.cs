/*
 * Lays out the ship production seats. It wraps each child of the given panel in a ShipFactoryBox,
 * opens as many boxes as the player's seat count and places them on a staggered grid, and closes
 * the rest. Callers can find boxes by id, by the GameObject hit by a raycast, or as the first open
 * empty box, and can toggle raycasting or combo highlights across all boxes. InitSeats does the
 * first layout, and RefreshSeats repeats it while also reporting a newly opened box.
 */
using managers;
using System.Collections.Generic;
using UnityEngine;
using utils;
using game.model;
using game.ui;
using managers.protobufvo;

namespace game
{
    public class ShipFactoryPanel
    {
        private List<ShipFactoryBox> boxList;
        private Transform transform;
        private const int spaceMinX = 90;
        private const int spaceX = 130;
        private const int spaceY = 160;
        public ShipFactoryPanel(Transform shipFewPanel,GameEventDispather dispatcher)
        {
            boxList = new List<ShipFactoryBox>();
            int num = shipFewPanel.childCount;
            transform = shipFewPanel;
            for (int i = 0; i < num; i++)
            {
                Transform t = shipFewPanel.GetChild(i);
                ShipFactoryBox box = new ShipFactoryBox(i, t, dispatcher);
                boxList.Add(box);
            }
        }

        public void InitSeats()
        {
            int count = Proxies.player.GetSeats();
            for (int i = 0; i < boxList.Count; i++)
            {
                ShipFactoryBox box = boxList[i];
                if (count > i)
                {
                    Vector3 v = GetPos(i, count);
                    box.Show(v);
                }
                else
                {
                    box.Close();
                }
            }
        }
        /// <summary>
        /// Does the same layout pass as InitSeats, but also remembers any box within the seat count
        /// that was not open before Show was called. If several boxes opened, the last one in list
        /// order is returned; if none did, the result is null.
        /// </summary>
        public ShipFactoryBox RefreshSeats()
        {
            ShipFactoryBox newBox = null;
            int count = Proxies.player.GetSeats();
            for (int i = 0; i < boxList.Count; i++)
            {
                ShipFactoryBox box = boxList[i];
                if (count > i)
                {
                    Vector3 v = GetPos(i, count);
                    if (box.isOpen == false)
                    {
                        newBox = box;
                    }
                    box.Show(v);
                }
                else
                {
                    box.Close();
                }
            }
            return newBox;
        }
        /// <summary>
        /// Places seat i out of len. Indexes 0 to 9 fill two columns row by row (line =
        /// ceil((i+1)/2)-1, column = i%2), and indexes from 10 go to a third column, one per row.
        /// Odd rows shift right by one xSpace, which gives a staggered pattern, and halfMax, capped
        /// at 5, centres the rows vertically. Example with len 4: halfMax is 2, so seat 0 goes to
        /// (0,80), seat 1 to (260,80), seat 2 to (130,-80) and seat 3 to (390,-80).
        /// </summary>
        private Vector3 GetPos(int i, int len)
        {
            Vector3 v = Vector3.zero;
            int xSpace = spaceX;
            //当超过10个生产位的时候起缩小
            int line;
            int column;
            float halfMax = Mathf.Ceil(len / 2f);
            if (halfMax > 5) halfMax = 5;

            if (i >= 10)
            {
                line = i - 10;
                column = 2;
            }
            else
            {
                line = Mathf.CeilToInt((i + 1) / 2f) - 1;
                column = i % 2;
            }
            // With more than 10 seats, the first len-10 rows use the narrower spaceMinX spacing,
            // and z is set to 1 to mark those seats.
            if (len > 10 && line < len - 10)
            {
                xSpace = spaceMinX;
                v.z = 1f;
            }
            v.x = column * xSpace * 2 + (line % 2) * xSpace;
            v.y = -line * spaceY + (halfMax - 1) * spaceY / 2;
            return v;
        }

        public void ShowShip(List<ShipDetail> shipList)
        {
            foreach (ShipDetail ship in shipList)
            {
                ShipFactoryBox box = GetBox(ship.boxid);
                box.ShowShip(ship, true);
            }
        }
        public ShipFactoryBox GetBox(int boxid)
        {
            foreach (ShipFactoryBox box in boxList)
            {
                if (box.boxId == boxid) return box;
            }
            return null;
        }
        public ShipFactoryBox GetFreeBox()
        {
            foreach (ShipFactoryBox box in boxList)
            {
                if (box.isOpen && box.ship == null)
                {
                    return box;
                }
            }
            return null;
        }
        internal ShipFactoryBox GetBox(GameObject hitObj)
        {
            foreach (ShipFactoryBox box in boxList)
            {
                if (box.hit == hitObj) return box;
            }
            return null;
        }
        public void SetRayCast(bool bl)
        {
            foreach (ShipFactoryBox box in boxList)
            {
                box.SetRayCast(bl);
            }
        }
        /// <summary>
        /// Flags every other box that holds a ship with the same shipsn as the dragged one,
        /// skipping boxes whose ship is running.
        /// </summary>
        public void ShowComboAlert(ShipDetail dragShip, bool alert)
        {
            foreach (ShipFactoryBox box in boxList)
            {
                if (box.ship != null && box.ship != dragShip && box.ship.shipsn == dragShip.shipsn && !box.ship.isRun)
                {
                    box.ShowComboAlert(alert);
                }
            }
        }
    }
}
