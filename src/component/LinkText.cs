/*
 * Makes a UI Text clickable and draws an underline under it by cloning the Text as a child named
 * Underline, filled with underscores.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace component
{
    public class LinkText
    {
        private const string line = "Underline";

        private Action clickAct;
        public Text txt;
        public LinkText(Transform transform, Action clickAct = null)
        {
            this.clickAct = clickAct;
            txt = transform.gameObject.GetComponent<Text>();
            // Without a Text component, no underline or Button is created.
            if (txt == null)
            {
                return;
            }
            Text line = UnityEngine.Object.Instantiate(txt, transform);
            line.name = LinkText.line;
            var rect = line.rectTransform;
            rect.anchoredPosition3D = Vector3.zero;
            line.text = "_";
            float slen = line.preferredWidth;
            float txtlen = txt.preferredWidth;
            // The underscore count is the text width divided by one underscore's width, rounded: a
            // 100-wide text with 12-wide underscores gets 8. The loop starts at 1 because one
            // underscore is already there, so at least one always remains.
            int len = (int)Mathf.Round(txtlen / slen);
            for (int i = 1; i < len; i++)
            {
                line.text += "_";
            }
            Button b = txt.gameObject.AddComponent<Button>();
            b.onClick.AddListener(ClickHandler);
        }

        private void ClickHandler()
        {
            if (clickAct != null)
            {
                clickAct();
            }
        }
    }
}
