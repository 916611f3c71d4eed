// Stand-in for the Unity engine (UnityEngine.SpriteRenderer): a sprite and its tint.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}
