/*
 * Shows localized text on a UI Text. The key and format arguments are stored, and the displayed
 * string is the key's translation formatted with those arguments. It registers with C while
 * enabled, so a language change re-runs RefreshKey.
 */
using UnityEngine;
using UnityEngine.UI;

namespace framwork.cc
{
    public class LocalTextFiled : MonoBehaviour
    {
        object[] formats = new object[0];
        public string baseKey;
        string currKey;

        private Text txt;
        public Text Txt
        {
            get
            {
                if (txt == null)
                {
                    txt = gameObject.GetComponent<Text>();
                }
                return txt;
            }
        }

        private void Awake()
        {
        }
        private void OnEnable()
        {
            framwork.cc.C.Bind(this);
            RefreshKey();
        }

        private void OnDisable()
        {
            framwork.cc.C.Unbind(this);
        }

        public void SetText(string s, params object[] args)
        {
            formats = args;
            baseKey = s;
            RefreshKey();
        }

        public void RefreshKey()
        {

            // Until a key is set nothing is written, so the Text keeps its current content.
            if (baseKey == null) { return; }
            currKey = framwork.cc.C.GetLocalTxt(baseKey);
            RefreshTxt();

        }

        void RefreshTxt()
        {
            Txt.text = string.Format(currKey, formats);
        }
    }
}
