namespace com.jallevia.events
{
    /// <summary>
    /// An event dispatched by type; subclasses carry the data of their kind.
    /// </summary>
    public class Event
    {
        public const string COMPLETE = "COMPLETE";
        public const string ERROR = "ERROR";

        public string type;

        public Event(string type)
        {
            this.type = type;
        }

        public override string ToString()
        {
            return "Event " + type;
        }
    }
}
