// Stand-in for the Unity engine (UnityEngine.Renderer): drawing settings, kept but not drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public Material material;
    }
}
