/*
 * An Image whose raycast check fails while Unity reports the mouse over its collider, and passes
 * again once the mouse exits.
 */
using UnityEngine;
using UnityEngine.UI;

namespace component
{
    public class ImageColliderOut : Image
    {
        private bool isIn = true;
        public override bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            return isIn;
        }
        private void OnMouseOver()
        {
            isIn = false;
        }
        private void OnMouseExit()
        {
            isIn = true;
        }
    }
}
