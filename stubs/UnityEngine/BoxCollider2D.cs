// Stand-in for the Unity engine (UnityEngine.BoxCollider2D): a rectangle of size around its position.
namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2[] LocalPoints()
        {
            float hx = size.x * 0.5f, hy = size.y * 0.5f;
            return new Vector2[]
            {
                new Vector2(-hx, -hy), new Vector2(hx, -hy), new Vector2(hx, hy), new Vector2(-hx, hy)
            };
        }
    }
}
