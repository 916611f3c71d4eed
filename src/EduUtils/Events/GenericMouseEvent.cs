using System;
using UnityEngine;

namespace EduUtils.Events
{
    /// <summary>
    /// Mouse events of the object it sits on; handlers get the object's T component. Unity cannot
    /// add an open generic component, so a concrete subclass is added (e.g. SequenceMouseEvent).
    /// </summary>
    public class GenericMouseEvent<T> : MouseEventSource where T : Component
    {
        public event Action<T, MouseEventType> MouseEvent;

        protected override void RaiseMouseEvent(MouseEventType type)
        {
            MouseEvent?.Invoke(GetComponent<T>(), type);
        }
    }
}
