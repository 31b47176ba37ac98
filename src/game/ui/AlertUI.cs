/*
 * Shows a short text alert that hides itself after 1.5 seconds, replaying the DOTween animation on
 * the bg child each time.
 */
using UnityEngine;
using UnityEngine.UI;
using managers;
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
    public class AlertUI
    {
        private LocalTextFiled alertTxt;

        private DOTweenAnimation ani;

        private Transform transform;
        private Delay delay;
        public AlertUI(Transform transform)
        {
            this.transform = transform;
            transform.gameObject.SetActive(false);
            alertTxt = transform.Find("bg/txt").gameObject.AddComponent<LocalTextFiled>();
            ani = UnityUtils.GetChild<DOTweenAnimation>(transform, "bg");
            delay = new Delay(transform.gameObject.AddComponent<MonoFrameObject>());
        }
        /// <summary>
        /// The pending timeout is cleared before a new one is set. Because of this, a second alert
        /// shown within 1.5 seconds restarts the countdown instead of being hidden early by the
        /// first alert's timer.
        /// </summary>
        public void ShowAlert(string str)
        {
            ani.DORestart(false);
            alertTxt.SetText(str);
            transform.gameObject.SetActive(true);
            delay.ClearTimeOut();
            delay.SetTimeOut(Hide, 1.5f);
        }
        private void Hide()
        {
            transform.gameObject.SetActive(false);
        }
    }
}
