// Stand-in for the Unity engine (UnityEngine.HideInInspector): a marker only; the field stays serialized.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
