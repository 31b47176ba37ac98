/*
 * Button that, once armed by ReadyEat, turns red and grows to 1.3 scale on hover and shrinks back
 * on exit. EndEat disarms it and restores white and normal scale, each over 0.3 seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace game.ui
{
    public class RecycleBtn : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

        private Image img;
        /// <summary>
        /// Hover scaling happens only while this is true, between ReadyEat and EndEat.
        /// </summary>
        private bool useEat;
        private Color overColor = new Color(1f, 0.47f,0.47f, 1f);
        private void Awake()
        {
            img = gameObject.GetComponent<Image>();
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (useEat)
            {
                transform.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.3f);
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (useEat)
            {
                transform.DOScale(Vector3.one, 0.3f);
            }
        }

        public void ReadyEat()
        {
            img.DOColor(overColor, 0.3f);
            useEat = true;
        }

        public void EndEat()
        {
            useEat = false;
            img.DOColor(Color.white, 0.3f);
            transform.DOScale(Vector3.one, 0.3f);
        }

    }
}
