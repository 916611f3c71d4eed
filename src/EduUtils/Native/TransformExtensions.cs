using UnityEngine;

namespace EduUtils.Native
{
    /// <summary>
    /// 2D rotation of a Transform: the z Euler angle in degrees.
    /// </summary>
    public static class TransformExtensions
    {
        public static float get2DRotation(this Transform transform)
        {
            return transform.eulerAngles.z;
        }

        public static void set2DRotation(this Transform transform, float degrees)
        {
            Vector3 angles = transform.eulerAngles;
            angles.z = degrees;
            transform.eulerAngles = angles;
        }
    }
}
