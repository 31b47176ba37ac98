using System;
using component;
using UnityEngine;

namespace game.ani
{
    /// <summary>
    /// The gift effect on a box; done runs when the effect removes itself.
    /// </summary>
    public class GiftAni
    {
        public static void Show(Transform parent, Action done)
        {
            GameObject pfb = Resources.Load("Prefab/ani/giftAni") as GameObject;
            GameObject go = GameObject.Instantiate(pfb, parent);
            go.transform.position = parent.position;
            DelaySuicide das = go.GetComponent<DelaySuicide>();
            das.sucideCall = done;
        }
    }
}
