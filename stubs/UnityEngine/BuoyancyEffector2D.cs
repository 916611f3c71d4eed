// Stand-in for the Unity engine (UnityEngine.BuoyancyEffector2D): keeps its surface level; nothing floats.
namespace UnityEngine
{
    public class BuoyancyEffector2D : Behaviour
    {
        public float surfaceLevel;
    }
}
