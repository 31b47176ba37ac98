using com.jallevia.events;
using game.ui;
using managers.protobufvo;

namespace game.events
{
    /// <summary>
    /// A finished trade trip: the ship and the running ship that made it.
    /// </summary>
    public class RunEvent : Event
    {
        public ShipDetail ship;
        public RunningShip shipItem;

        public RunEvent(string type) : base(type)
        {
        }
    }
}
