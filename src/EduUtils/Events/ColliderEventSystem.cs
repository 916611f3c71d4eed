using System;
using UnityEngine;

namespace EduUtils.Events
{
    /// <summary>
    /// Trigger and collision events of the object it sits on; handlers get this component and the
    /// other object's collider.
    /// </summary>
    public class ColliderEventSystem : MonoBehaviour
    {
        public event Action<ColliderEventSystem, Collider2D> TriggerEntered;
        public event Action<ColliderEventSystem, Collider2D> ColliderEntered;

        protected void OnTriggerEnter2D(Collider2D other)
        {
            // Invoked from a copy: handlers may unsubscribe or destroy this object meanwhile.
            Action<ColliderEventSystem, Collider2D> handlers = TriggerEntered;
            if (handlers != null)
                handlers(this, other);
        }

        protected void OnCollisionEnter2D(Collision2D collision)
        {
            Action<ColliderEventSystem, Collider2D> handlers = ColliderEntered;
            if (handlers != null)
                handlers(this, collision.collider);
        }
    }
}
