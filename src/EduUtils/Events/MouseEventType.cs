/*
 * The four kinds of mouse event a MouseEventSource raises to its handlers.
 */
namespace EduUtils.Events
{
    public enum MouseEventType
    {
        DOWN,
        UP,
        CLICK,
        DOUBLE_CLICK
    }
}
