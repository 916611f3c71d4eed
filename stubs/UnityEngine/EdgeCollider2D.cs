// Stand-in for the Unity engine (UnityEngine.EdgeCollider2D): a polyline, given a thin box around its points.
namespace UnityEngine
{
    public class EdgeCollider2D : Collider2D
    {
        private const float HalfThickness = 0.01f;

        public Vector2[] points { get; set; } = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

        internal override Vector2[] LocalPoints()
        {
            return points.Length > 0 ? points : new Vector2[] { Vector2.zero };
        }

        internal override Vector2 Padding()
        {
            return new Vector2(HalfThickness, HalfThickness);
        }
    }
}
