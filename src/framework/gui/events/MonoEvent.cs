/*
 * Names the event keys sent through the frame dispatcher. Some values differ from their field
 * names, so listeners should use these fields rather than typed string literals.
 */
namespace framework.gui.events
{
    public class MonoEvent
    {
        public static string UPDATE = "mono在更新真实帧了";
        public static string APPLICATION_QUIT = "APPLICATION_QUIT";
        public static string DESTROY = "DESTROY";
        //ON_RECTTRANSFORM_DIMENSIONS_CHANGE
        public static string ON_RECTTRANSFORM_DIMENSIONS_CHANGE = "OnRectTransformDimensionsChange";
        //ON_LIVE
        public static string ON_LIVE = "ONLIVE";
        // ON_DEAD
        public static string ON_DEAD = "ON_DEAD";

    }
}
