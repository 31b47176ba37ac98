/*
 * An event dispatcher that also carries the canvas RectTransform its listeners use to place
 * dragged faces.
 */
using UnityEngine;
using com.jallevia.events;

namespace game
{
    public class GameEventDispather : EventDispatcher
    {
        public RectTransform root;
    }
}
