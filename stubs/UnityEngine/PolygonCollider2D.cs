// Stand-in for the Unity engine (UnityEngine.PolygonCollider2D): a polygon; a unit square until points are set.
namespace UnityEngine
{
    public class PolygonCollider2D : Collider2D
    {
        private Vector2[] m_Points =
        {
            new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f)
        };

        public Vector2[] points
        {
            get { return (Vector2[])m_Points.Clone(); }
            set { m_Points = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        internal override Vector2[] LocalPoints()
        {
            return m_Points.Length > 0 ? m_Points : new Vector2[] { Vector2.zero };
        }
    }
}
