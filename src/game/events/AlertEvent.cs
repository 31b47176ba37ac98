/*
 * An event that carries a notice text alongside its type.
 */
using com.jallevia.events;

namespace game.events
{
    public class AlertEvent : Event
    {
        public string notice;

        public AlertEvent(string type) : base(type)
        {
        }
    }
}
