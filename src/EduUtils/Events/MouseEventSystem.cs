using System;
using UnityEngine;

namespace EduUtils.Events
{
    /// <summary>
    /// Mouse events of the object it sits on (which needs a Collider2D); handlers get that object.
    /// </summary>
    public class MouseEventSystem : MouseEventSource
    {
        public event Action<GameObject, MouseEventType> MouseEvent;

        protected override void RaiseMouseEvent(MouseEventType type)
        {
            MouseEvent?.Invoke(gameObject, type);
        }
    }
}
