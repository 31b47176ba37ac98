/*
 * Event sent by PlatProxy. outPlat is set only on sign-out events and holds the platform that was
 * signed out.
 */
using com.jallevia.events;

namespace managers.events
{
    public class PlatEvent : com.jallevia.events.Event
    {
        public const string ON_SIGN_IN = "登录成功";
        public const string ON_SIGN_OUT = "退出登录成功";
        public string outPlat;
        public const string SHOW_SIGNIN = "显示登录";
        public PlatEvent(string type) : base(type)
        {
        }
    }
}
