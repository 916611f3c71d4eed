// Stand-in for the Unity engine (UnityEngine.Physics2D): point and ray queries answered from collider bounds; nothing is simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity { get { return new Vector2(0f, -9.81f); } }

        private static readonly List<KeyValuePair<Collider2D, Collider2D>> ignored =
            new List<KeyValuePair<Collider2D, Collider2D>>();

        internal static void ResetState()
        {
            ignored.Clear();
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            ignored.Add(new KeyValuePair<Collider2D, Collider2D>(collider1, collider2));
        }

        /// <summary>True after IgnoreCollision(a, b) (either order); the host skips contacts of such pairs.</summary>
        public static bool GetIgnoreCollision(Collider2D a, Collider2D b)
        {
            return ignored.Exists(p => (ReferenceEquals(p.Key, a) && ReferenceEquals(p.Value, b))
                || (ReferenceEquals(p.Key, b) && ReferenceEquals(p.Value, a)));
        }

        /// <summary>
        /// The live colliders (enabled, on active objects), nearest the camera first: smaller z first,
        /// then the later created first (what is added last lies on top).
        /// </summary>
        private static List<Collider2D> LiveColliders()
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (Collider2D c in Engine.LiveComponents<Collider2D>())
            {
                if (c.IsLive())
                {
                    found.Add(c);
                }
            }
            found.Reverse();
            return found.OrderBy(c => c.transform.position.z).ToList();
        }

        /// <summary>The live collider holding the point that is nearest the camera (see LiveColliders), or null.</summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            foreach (Collider2D c in LiveColliders())
            {
                if (c.OverlapPoint(point))
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>
        /// The first collider box the 2D ray meets (one holding the origin at distance 0). A zero 2D
        /// direction (e.g. a camera ray along z) is a point query at the origin.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            RaycastHit2D hit = new RaycastHit2D();
            if (direction.sqrMagnitude < 1e-12f)
            {
                hit.collider = OverlapPoint(origin);
                return hit;
            }
            Vector2 d = direction.normalized;
            float best = float.PositiveInfinity;
            foreach (Collider2D c in LiveColliders())
            {
                float t = c.OverlapPoint(origin) ? 0f : Enter(c.bounds, origin, d);
                if (t < best)
                {
                    best = t;
                    hit.collider = c;
                }
            }
            return hit;
        }

        /// <summary>Distance along the ray to where it enters the box's x/y extent, or +infinity.</summary>
        private static float Enter(Bounds b, Vector2 o, Vector2 d)
        {
            float tMin = 0f, tMax = float.PositiveInfinity;
            Vector3 lo = b.min, hi = b.max;
            float[] os = { o.x, o.y }, ds = { d.x, d.y }, los = { lo.x, lo.y }, his = { hi.x, hi.y };
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(ds[i]) < 1e-12f)
                {
                    if (os[i] < los[i] || os[i] > his[i])
                    {
                        return float.PositiveInfinity;
                    }
                    continue;
                }
                float t1 = (los[i] - os[i]) / ds[i], t2 = (his[i] - os[i]) / ds[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            return tMin <= tMax ? tMin : float.PositiveInfinity;
        }
    }
}
