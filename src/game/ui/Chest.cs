/*
 * A clickable chest that loops around the road paths. Show instantiates the chest prefab and
 * attaches this component. Awake schedules the chest's destruction after chestExistTime and starts
 * a path tween on a random road, and each finished tween starts the next road, wrapping back to 0.
 * Clicks call the callback until chestClickMaxNum is reached, and then the chest is destroyed.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using framework.utils;
using utils;

namespace game.ui{
    public class Chest : MonoBehaviour,IPointerClickHandler
    {
        private RectTransform rect;
        private static GameObject baseAni;
        private static GameObject BaseAni{
            get{
				if(baseAni == null){
					baseAni = Resources.Load("Prefab/ani/shipMoneyAni") as GameObject;
				}
				return baseAni;
			}
        }
        /// <summary>
        /// When the instantiated object is active, AddComponent runs Awake right away, so the tween
        /// starts before callback is assigned. Nothing reads callback until the first click.
        /// </summary>
        public static void Show(Transform parent,Action<Chest> callback){
            UnityEngine.Object obj = Resources.Load("Prefab/ani/chest");
            GameObject go = GameObject.Instantiate(obj,parent) as GameObject;
            Chest chest = go.AddComponent<Chest>();
            chest.callback = callback;
        }

        private int clickCount;
        private Action<Chest> callback;
        private int roadid;
        public void Awake(){
            Invoke("Dispose",managers.Proxies.data.varData.chestExistTime);
            Vector3 v = managers.Proxies.road.GetRandomRoadPos();
            GetComponent<RectTransform>().anchoredPosition = v;
            roadid = XMath.GetRandom(0,managers.Proxies.road.points.Length);
            rect = transform.GetComponent<RectTransform>();
            GoTween(roadid);
        }
        /// <summary>
        /// Each leg first snaps to the road's start point, which overrides the random position set
        /// in Awake. The duration is the lowest ship's run time divided by chestSpdMultiply, so a
        /// larger multiplier moves the chest faster.
        /// </summary>
        private void GoTween(int roadid){
            rect.anchoredPosition = managers.Proxies.road.startPointDict[roadid];
            Vector3[] Ppath = managers.Proxies.road.wpsDict[roadid].ToArray();
            float time = managers.Proxies.data.varData.GetRunTime(managers.Proxies.data.ship.GetLowestShip().id) / managers.Proxies.data.varData.chestSpdMultiply;
            Tween tween = gameObject.transform.DOLocalPath(Ppath, time, PathType.CatmullRom, PathMode.Ignore, 10).SetEase(Ease.Linear).SetAutoKill(true).SetLoops(1);
            tween.onComplete = MoveDone;
        }
        private void MoveDone(){
            roadid++;
            if(roadid >= managers.Proxies.road.points.Length){
                roadid = 0;
            }
            GoTween(roadid);
        }
        public void Dispose(){
            callback = null;
            GameObject.Destroy(this.gameObject);
        }
        /// <summary>
        /// Example with chestClickMaxNum 3: clicks one and two invoke the callback, and the third
        /// click destroys the chest without invoking it.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            clickCount++;
            if(clickCount >= managers.Proxies.data.varData.chestClickMaxNum){
                Dispose();
            }else{
                callback.Invoke(this);
            }
        }
    }
}
