/*
 * Repositions every child of this object whenever the child list changes. Children go into a
 * staggered two-column grid, with a third column for children from index 10 on.
 */
using UnityEngine;

namespace component
{
    public class LayoutFactory : MonoBehaviour
    {
        RectTransform rect;
        int spaceMinX = 90;
        int spaceX = 130;
        int spaceY = 160;
        void Awake()
        {
            rect = gameObject.GetComponent<RectTransform>();
        }

        void OnTransformChildrenChanged()
        {
            int num = transform.childCount;
            for (int i = 0; i < num; i++)
            {
                var item = transform.GetChild(i);
                Vector3 v = GetPos(i, num);
                item.GetComponent<RectTransform>().anchoredPosition = v;
            }
        }

        /// <summary>
        /// For 4 children, child 3 gets index_x 1 and index_y 1, so x = 130*2 + 130 = 390 and y =
        /// -160 + 160/2 = -80. len_y, capped at 5 rows, centres the rows vertically. With more than
        /// 10 children, the first len - 10 rows use the narrower spaceMinX.
        /// </summary>
        Vector3 GetPos(int i, int len)
        {
            Vector3 v = new Vector3();
            int space_x = spaceX;
            int index_x;
            int index_y;
            float len_y = Mathf.Ceil(len / 2.0f);
            if (len_y > 5)
            {
                len_y = 5;
            }
            if (i >= 10)
            {
                index_y = i - 10;
                index_x = 2;
            }
            else
            {
                index_y = Mathf.CeilToInt((i + 1) / 2.0f) - 1;
                index_x = i % 2;
            }
            if (len > 10 && index_y < len - 10)
            {
                space_x = spaceMinX;
            }
            v.x = (index_x * space_x) * 2 + (index_y % 2) * space_x;
            v.y = -index_y * spaceY + (len_y - 1) * spaceY / 2.0f;
            return v;
        }
    }
}
