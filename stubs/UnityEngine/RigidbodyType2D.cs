// Stand-in for the Unity engine (UnityEngine.RigidbodyType2D): a body's kind.
namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1,
        Static = 2
    }
}
