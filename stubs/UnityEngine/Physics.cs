// Stand-in for the Unity engine (UnityEngine.Physics): only the 3D gravity setting is used.
namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity { get { return new Vector3(0f, -9.81f, 0f); } }
    }
}
