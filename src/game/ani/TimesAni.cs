/*
 * Shows a "+amount" text with its icon rising by rise units over time seconds, then hides both and
 * calls done. The constructor hides the two objects at once. Call SetPos to place both at one
 * point, then Show.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace game.ani
{
    /// <summary>
    /// The earned amount rising over its icon; done runs when it has risen and hidden itself.
    /// </summary>
    public class TimesAni
    {
        private GameObject icon;
        private GameObject text;
        private Text txt;
        private Action done;
        private const float rise = 100f;
        private const float time = 1f;

        public TimesAni(GameObject icon, GameObject text, Action done)
        {
            this.icon = icon;
            this.text = text;
            this.done = done;
            txt = text.GetComponent<Text>();
            icon.SetActive(false);
            text.SetActive(false);
        }

        public void SetPos(Vector2 pos)
        {
            icon.transform.position = pos;
            text.transform.position = pos;
        }

        public void Show(string str)
        {
            txt.text = "+" + str;
            icon.SetActive(true);
            text.SetActive(true);
            // The target is taken from the text's current position, so SetPos has to come first; a
            // text at (200, 300) rises to (200, 400).
            Vector3 to = text.transform.position + new Vector3(0, rise, 0);
            icon.transform.DOMove(to, time);
            // Only the text's tween ends the show. The icon moves linearly over the same second,
            // so both arrive together.
            text.transform.DOMove(to, time).SetEase(Ease.OutExpo).OnComplete(Hide);
        }

        private void Hide()
        {
            icon.SetActive(false);
            text.SetActive(false);
            done();
        }
    }
}
