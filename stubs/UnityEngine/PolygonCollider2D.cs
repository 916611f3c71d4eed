// Stand-in for the Unity engine (UnityEngine.PolygonCollider2D): a polygon, here always the unit square.
namespace UnityEngine
{
    public class PolygonCollider2D : Collider2D
    {
    }
}
