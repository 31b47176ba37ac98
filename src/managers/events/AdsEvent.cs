/*
 * Event sent by AdsProxy. awardType is filled only on REWARDED events and tells listeners which
 * reward the watched ad earned.
 */
using com.jallevia.events;

namespace managers.events
{
    public class AdsEvent : com.jallevia.events.Event
    {
        public const string REWARDED = "得到奖励";
        public const string READY = "广告准备好了";
        public const string OPEN_BLOCKER = "OPEN_BLOCKER";
        public const string CLOSE_BLOCKER = "CLOSE_BLOCKER";
        public AwardType awardType;
        public AdsEvent(string type) : base(type)
        {
        }
    }
}
