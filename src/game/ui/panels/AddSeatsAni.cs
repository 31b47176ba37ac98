/*
 * Plays a one-off unlock animation over a ship factory box and shows the box's image again when
 * the animation object ends through its DelaySuicide callback.
 */
using component;
using framwork;
using managers;
using managers.events;
using param;
using UnityEngine;
using utils;

namespace game.ui.panels
{
    /// <summary>
    /// 打开1个船位的开锁动画
    /// </summary>
    public class AddSeatsAni
    {
        private ShipFactoryBox openBox;

        public AddSeatsAni(ShipFactoryBox openBox)
        {
            this.openBox = openBox;
            GameObject pfb = Resources.Load("Prefab/ani/openSeatAni") as GameObject;
            GameObject go = GameObject.Instantiate(pfb, openBox.transform);
            // First sibling, so it draws behind the box's other children; scale and position are
            // copied from the box.
            go.transform.SetAsFirstSibling();
            go.transform.localScale = openBox.rect.localScale;
            go.transform.position = openBox.transform.position;
            DelaySuicide das = go.GetComponent<DelaySuicide>();
            das.sucideCall = AniSucideCall;
        }

        private void AniSucideCall()
        {
            openBox.img.gameObject.SetActive(true);
        }
    }
}
