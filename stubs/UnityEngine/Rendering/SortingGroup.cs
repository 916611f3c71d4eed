// Stand-in for the Unity engine (UnityEngine.Rendering.SortingGroup): sorting settings, kept only.
namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public string sortingLayerName = "Default";
    }
}
