// Stand-in for the Unity engine (UnityEngine.Cursor): only the visibility flag.
namespace UnityEngine
{
    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }
}
