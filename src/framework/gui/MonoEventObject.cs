/*
 * Turns Unity lifecycle callbacks into events on the inherited dispatcher: destroy, quit, and
 * focus changes. With no dispatcher present, the callbacks do nothing.
 */
using framework.gui.events;

namespace framework.gui
{
    public class MonoEventObject : MonoFrameObject
    {
        private void OnDestroy()
        {
            //派发消息
            if (this.dispatcher != null)
            {
                this.dispatcher.DispatchEvent(MonoEvent.DESTROY);
            }
        }

        private void OnApplicationFocus(bool focus)
        {
            // Losing focus sends ON_DEAD and regaining it sends ON_LIVE, one event per change.
            if (!focus)
            {
                if (this.dispatcher != null)
                {
                    this.dispatcher.DispatchEvent(MonoEvent.ON_DEAD);
                }
            }
            else
            {
                if (this.dispatcher != null)
                {
                    this.dispatcher.DispatchEvent(MonoEvent.ON_LIVE);
                }
            }
        }

        private void OnApplicationQuit()
        {
            //派发退出的事件
            if (this.dispatcher != null)
            {
                this.dispatcher.DispatchEvent(MonoEvent.APPLICATION_QUIT);
            }
        }
    }
}
