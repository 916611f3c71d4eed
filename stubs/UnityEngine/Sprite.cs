// Stand-in for the Unity engine (UnityEngine.Sprite): a named image without pixels.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
    }
}
