/*
 * Runs the newbie tutorial as a step counter kept in the player's vo.newbieStep. Init looks up the
 * buttons and subscribes to player events. Each handler advances the step only when the current
 * step matches, and then Guide removes the previous pointer, records the step and shows the
 * pointer for the new step. The steps go: buy a second ship, merge, start a run, finish business,
 * return from the run. Any step outside 1 to 5 restores the buttons and ends the tutorial.
 */
using UnityEngine;
using game;
using DG.Tweening;
using game.ui;
using managers.events;

namespace managers
{
    public class NewbieCanvas : MonoBehaviour
    {
        private Transform mallBtn;
        private Transform buy1Btn;
        private Transform spdBtn;

        private ShipRoadPanel roadPanel;
        private ShipFactoryPanel factory;

        private Transform ani;
        public void Init(ShipFactoryPanel factory, ShipRoadPanel roadPanel)
        {
            this.factory = factory;
            this.roadPanel = roadPanel;
            mallBtn = this.transform.Find("buyG/mallBtn");
            buy1Btn = this.transform.Find("buyG/buy1Btn");
            // The speed button stays hidden until Guide reaches its default branch.
            spdBtn = this.transform.Find("spdBtn");
            spdBtn.gameObject.SetActive(false);

            Proxies.player.AddEventListener(PlayerEvent.BUY_SHIP,BuyShip);
            Proxies.player.AddEventListener(PlayerEvent.MERGE_SHIP,MergeShip);
            Proxies.player.AddEventListener(PlayerEvent.BUSINESS_DONE,Business);
            Proxies.player.AddEventListener(PlayerEvent.BEGIN_RUN,BeginRun);
            Proxies.player.AddEventListener(PlayerEvent.RETURN_RUN,ReturnRun);
            Guide();
        }
        /// <summary>
        /// 新手
        /// </summary>
        private void Guide()
        {
            // Only one pointer exists at a time, so the previous step's instance is destroyed
            // before a new one is loaded.
            if (ani != null) GameObject.Destroy(ani.gameObject);
            Proxies.point.Record(false,0,Proxies.player.vo.newbieStep);
            switch (Proxies.player.vo.newbieStep)
            {
                case 1:
                    Guide1();
                    break;
                case 2:
                    Guide2();
                    break;
                case 3:
                    Guide3();
                    break;
                case 4:
                    Guide4();
                    break;
                case 5:
                    Guide5();
                    break;
                // This branch is also reached straight from Init when the saved step is outside 1
                // to 5, so NewbieEnd runs on every Init for such players.
                default:
                    buy1Btn.gameObject.SetActive(true);
                    spdBtn.gameObject.SetActive(true);
                    Proxies.player.NewbieEnd();
                    break;
            }  
        }

        /// <summary>
        /// 点击购买1星船
        /// </summary>
        private void Guide1()
        {
            Debug.Log("Guide1");
            ani = Load("1");
            ani.position = buy1Btn.position;
        }

        /// <summary>
        /// 指向第二个位置,GUIDE消失
        /// </summary>
        private void Guide2()
        {
            Debug.Log("Guide2");
            ShipFactoryBox box = factory.GetBox(1);
            ani = Load("2");
            ani.position = box.transform.position;
            buy1Btn.gameObject.SetActive(false);
        }

        /// <summary>
        /// 指向第一个位置
        /// </summary>
        private void Guide3()
        {
            Debug.Log("Guide3");
            ShipFactoryBox box = factory.GetBox(0);
            ani = Load("3");
            ani.position = box.transform.position;
            buy1Btn.gameObject.SetActive(false);
        }

        /// <summary>
        /// This step shows no pointer; it only hides the buy button.
        /// </summary>
        private void Guide4()
        {
            Debug.Log("Guide4");
            buy1Btn.gameObject.SetActive(false);
        }

        private void Guide5()
        {
            Debug.Log("Guide5");
            ani = Load("1");

            ShipFactoryBox box = factory.GetBox(0);
            ani.position = box.transform.position;
            buy1Btn.gameObject.SetActive(false);
        }

        /// <summary>
        /// Instantiates Prefab/newbie/newbie plus the suffix under this canvas. Guide5 reuses
        /// prefab "1".
        /// </summary>
        private Transform Load(string s)
        {
            Object obj = Resources.Load("Prefab/newbie/newbie" + s);
            GameObject ins = Object.Instantiate(obj, this.transform) as GameObject;
            return ins.transform;
        }

        /// <summary>
        /// Requires exactly two ships, so the step advances on the purchase that brings the count
        /// to two.
        /// </summary>
        private void BuyShip(com.jallevia.events.Event obj)
        {
            if (Proxies.player.vo.newbieStep == 1 && Proxies.player.vo.shipList.Count == 2)
            {
                Proxies.player.vo.newbieStep = 2;
                Guide();
            }
        }
        /// <summary>
        /// Each handler ignores events that arrive at other steps, so an event out of order cannot
        /// skip a step.
        /// </summary>
        private void MergeShip(com.jallevia.events.Event obj)
        {
            if (Proxies.player.vo.newbieStep == 2)
            {
                Proxies.player.vo.newbieStep = 3;
                Guide();
            }
        }
        private void BeginRun(com.jallevia.events.Event obj)
        {
            if (Proxies.player.vo.newbieStep == 3)
            {
                Proxies.player.vo.newbieStep = 4;
                Guide();
            }
        }
        private void Business(com.jallevia.events.Event obj)
        {
            if (Proxies.player.vo.newbieStep == 4)
            {
                Proxies.player.vo.newbieStep = 5;
                Guide();
            }
        }
        /// <summary>
        /// Any value outside 1 to 5 sends Guide to its default branch, which ends the tutorial.
        /// </summary>
        private void ReturnRun(com.jallevia.events.Event obj)
        {
            if (Proxies.player.vo.newbieStep == 5)
            {
                Proxies.player.vo.newbieStep = 109128;
                Guide();
            }
        }
    }
}
