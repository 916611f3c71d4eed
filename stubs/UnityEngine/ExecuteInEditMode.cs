// Stand-in for the Unity engine (UnityEngine.ExecuteInEditMode): a marker only; there is no edit mode.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
