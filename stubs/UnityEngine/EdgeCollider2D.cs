// Stand-in for the Unity engine (UnityEngine.EdgeCollider2D): a polyline, given a thin box around its points.
namespace UnityEngine
{
    public class EdgeCollider2D : Collider2D
    {
        private const float HalfThickness = 0.01f;

        private Vector2[] m_Points = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

        public Vector2[] points
        {
            get { return (Vector2[])m_Points.Clone(); }
            set { m_Points = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        internal override Vector2[] LocalPoints()
        {
            return m_Points.Length > 0 ? m_Points : new Vector2[] { Vector2.zero };
        }

        internal override Vector2 Padding()
        {
            return new Vector2(HalfThickness, HalfThickness);
        }
    }
}
