// Stand-in for the Unity engine (UnityEngine.CircleCollider2D): a circle of radius 0.5 around its position.
using System;

namespace UnityEngine
{
    public class CircleCollider2D : Collider2D
    {
        internal override Vector2[] LocalPoints()
        {
            return new Vector2[] { Vector2.zero };
        }

        internal override Vector2 Padding()
        {
            float r = WorldRadius();
            return new Vector2(r, r);
        }

        private float WorldRadius()
        {
            Vector3 s = transform.lossyScale;
            return 0.5f * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
        }

        public override bool OverlapPoint(Vector2 point)
        {
            float r = WorldRadius();
            Vector2 c = transform.position;
            return r > 0f && (point - c).sqrMagnitude <= r * r;
        }
    }
}
