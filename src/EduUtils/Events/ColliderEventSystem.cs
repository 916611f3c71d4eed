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
            TriggerEntered?.Invoke(this, other);
        }

        protected void OnCollisionEnter2D(Collision2D collision)
        {
            ColliderEntered?.Invoke(this, collision.collider);
        }
    }
}
