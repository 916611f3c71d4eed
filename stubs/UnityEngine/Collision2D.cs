// Stand-in for the Unity engine (UnityEngine.Collision2D): a contact as the receiving object sees it.
namespace UnityEngine
{
    public class Collision2D
    {
        /// <param name="collider">The other object's collider (what the receiver hit).</param>
        /// <param name="otherCollider">The receiving object's own collider.</param>
        public Collision2D(Collider2D collider, Collider2D otherCollider)
        {
            this.collider = collider;
            this.otherCollider = otherCollider;
        }

        public Collider2D collider { get; private set; }
        public Collider2D otherCollider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody2D rigidbody { get { return collider.attachedRigidbody; } }
    }
}
