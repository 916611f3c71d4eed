// Stand-in for the Unity engine (UnityEngine.Collider2D): a 2D shape whose world bounds follow its transform.
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public PhysicsMaterial2D sharedMaterial;

        /// <summary>World axis-aligned box of the shape (z: the transform's z, no depth).</summary>
        public Bounds bounds
        {
            get
            {
                Vector2 pad = Padding();
                float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
                foreach (Vector2 local in LocalPoints())
                {
                    Vector3 p = transform.TransformPoint(local);
                    x0 = Math.Min(x0, p.x - pad.x);
                    y0 = Math.Min(y0, p.y - pad.y);
                    x1 = Math.Max(x1, p.x + pad.x);
                    y1 = Math.Max(y1, p.y + pad.y);
                }
                float z = transform.position.z;
                return new Bounds(new Vector3(x0, y0, z), new Vector3(x1, y1, z));
            }
        }

        /// <summary>The shape's outline points in local space.</summary>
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
