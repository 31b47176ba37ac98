/*
 * Overlay panel with a localized text label; it starts hidden and Show activates it. The close
 * button calls the ads proxy's CloseShow and hides the panel. A CLOSE_BLOCKER event from the ads
 * proxy only hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using managers;
using managers.events;
using framwork.cc;
using DG.Tweening;
using utils;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using framework.gui;
using framework.utils;
using game.ui.mall;

namespace game.ui
{
    public class AdsBlocker
    {
        private Transform transform;
        public AdsBlocker(Transform transform)
        {
            this.transform = transform;
            LocalTextFiled str = transform.Find("txt").gameObject.AddComponent<LocalTextFiled>();
            str.SetText("获取广告");
            UnityUtils.GetChild<Button>(transform, "closeBtn").onClick.AddListener(Close);
            transform.gameObject.SetActive(false);
            Proxies.ads.AddEventListener(AdsEvent.CLOSE_BLOCKER,CloseHandler);
        }

        /// <summary>
        /// Hides the panel without calling CloseShow, because this event already comes from the ads
        /// proxy.
        /// </summary>
        private void CloseHandler(com.jallevia.events.Event obj)
        {
            transform.gameObject.SetActive(false);
        }

        public void Show()
        {
            transform.gameObject.SetActive(true);
        }
        public void Close()
        {
            Proxies.ads.CloseShow();
            transform.gameObject.SetActive(false);
        }
    }
}
