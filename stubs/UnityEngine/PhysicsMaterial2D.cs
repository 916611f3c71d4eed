// Stand-in for the Unity engine (UnityEngine.PhysicsMaterial2D): data only, nothing bounces.
namespace UnityEngine
{
    public class PhysicsMaterial2D : Object
    {
    }
}
