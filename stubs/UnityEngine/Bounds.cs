// Stand-in for the Unity engine (UnityEngine.Bounds): an axis-aligned box.
namespace UnityEngine
{
    public struct Bounds
    {
        internal readonly Vector3 min;
        internal readonly Vector3 max;

        internal Bounds(Vector3 min, Vector3 max)
        {
            this.min = min;
            this.max = max;
        }

        /// <summary>True when the boxes overlap or touch.</summary>
        public bool Intersects(Bounds other)
        {
            return min.x <= other.max.x && max.x >= other.min.x && min.y <= other.max.y && max.y >= other.min.y
                && min.z <= other.max.z && max.z >= other.min.z;
        }
    }
}
