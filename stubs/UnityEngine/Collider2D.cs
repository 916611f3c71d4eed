// Stand-in for the Unity engine (UnityEngine.Collider2D): a 2D shape whose world bounds follow its transform.

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public PhysicsMaterial2D sharedMaterial;

        /// <summary>World axis-aligned box of the shape (z: the transform's z, no depth).</summary>
        public Bounds bounds
        {
            get
            {
                Vector2[] pts = LocalPoints();
                Vector3 first = transform.TransformPoint(pts[0] + offset);
                Bounds b = new Bounds(first, Vector3.zero);
                for (int i = 1; i < pts.Length; i++)
                {
                    b.Encapsulate(transform.TransformPoint(pts[i] + offset));
                }
                Vector2 pad = Padding();
                b.extents += new Vector3(pad.x, pad.y, 0f);
                b.center = new Vector3(b.center.x, b.center.y, transform.position.z);
                b.extents = new Vector3(b.extents.x, b.extents.y, 0f);
                return b;
            }
        }

        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        /// <summary>The shape's outline points in local space, before offset.</summary>
        internal virtual Vector2[] LocalPoints()
        {
            return new Vector2[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, 0.5f) };
        }

        /// <summary>World half-widths added around the outline's box.</summary>
        internal virtual Vector2 Padding()
        {
            return Vector2.zero;
        }

        /// <summary>Enabled, on an active object, not destroyed: takes part in queries and contacts.</summary>
        internal bool IsLive()
        {
            return this != null && isEnabled && gameObject.activeInHierarchy;
        }

        /// <summary>Whether the point lies on the shape (answered from the bounds; shapes of no area hold nothing).</summary>
        public virtual bool OverlapPoint(Vector2 point)
        {
            Bounds b = bounds;
            Vector3 lo = b.min, hi = b.max;
            if (lo.x == hi.x || lo.y == hi.y)
            {
                return false;
            }
            return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y;
        }

        /// <summary>Bounds overlap of two live colliders not told to ignore each other.</summary>
        public bool IsTouching(Collider2D other)
        {
            if (other == null || ReferenceEquals(other, this) || !IsLive() || !other.IsLive()
                || Physics2D.GetIgnoreCollision(this, other))
            {
                return false;
            }
            Bounds a = bounds, b = other.bounds;
            return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y;
        }
    }
}
