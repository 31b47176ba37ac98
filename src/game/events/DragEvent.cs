using com.jallevia.events;
using managers.protobufvo;
using UnityEngine.EventSystems;

namespace game.events
{
    /// <summary>
    /// A drag or a tap on a docked ship: the ship and the pointer that moves it.
    /// </summary>
    public class DragEvent : Event
    {
        public ShipDetail dragShip;
        public PointerEventData pointer;

        public DragEvent(string type) : base(type)
        {
        }
    }
}
