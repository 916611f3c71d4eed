using UnityEngine;

namespace EduUtils.Events
{
    /// <summary>
    /// Turns Unity's mouse messages into MouseEventType values: DOWN from OnMouseDown, UP from
    /// OnMouseUp, CLICK from OnMouseUpAsButton, and DOUBLE_CLICK right after a CLICK that came
    /// within DoubleClickTime of the previous CLICK on this object.
    /// </summary>
    public abstract class MouseEventSource : MonoBehaviour
    {
        private const float DoubleClickTime = 0.3f;

        private float lastClickTime = float.NegativeInfinity;

        protected abstract void RaiseMouseEvent(MouseEventType type);

        protected void OnMouseDown()
        {
            RaiseMouseEvent(MouseEventType.DOWN);
        }

        protected void OnMouseUp()
        {
            RaiseMouseEvent(MouseEventType.UP);
        }

        protected void OnMouseUpAsButton()
        {
            float now = Time.time;
            bool isDouble = now - lastClickTime <= DoubleClickTime;
            // A double click uses up its first click, so a third quick click starts a new pair.
            lastClickTime = isDouble ? float.NegativeInfinity : now;
            RaiseMouseEvent(MouseEventType.CLICK);
            if (isDouble)
                RaiseMouseEvent(MouseEventType.DOUBLE_CLICK);
        }
    }
}
