// Stand-in for the Unity engine (UnityEngine.Collision2D): a contact as the receiving object sees it.
namespace UnityEngine
{
    public class Collision2D
    {
        /// <param name="collider">The other object's collider (what the receiver hit).</param>
        public Collision2D(Collider2D collider)
        {
            this.collider = collider;
        }

        public Collider2D collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }
}
