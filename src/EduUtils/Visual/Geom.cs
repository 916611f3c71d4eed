using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// 2D geometry helpers.
    /// </summary>
    public static class Geom
    {
        /// <summary>
        /// Pushes obj's Rigidbody2D from <paramref name="from"/> toward <paramref name="to"/>;
        /// the direction is normalized, so force alone sets the strength.
        /// </summary>
        public static void launchObj(GameObject obj, Vector3 from, Vector3 to, float force)
        {
            Vector2 direction = new Vector2(to.x - from.x, to.y - from.y).normalized;
            obj.GetComponent<Rigidbody2D>().AddForce(direction * force);
        }

        /// <summary>
        /// Maps an angle in degrees into [0, 360), e.g. -10 to 350.
        /// </summary>
        public static float normalRotation(float angle)
        {
            angle %= 360f;
            if (angle < 0f)
                angle += 360f;
            return angle;
        }

        /// <summary>
        /// Turns the transform about z so its right (x) axis points at the target.
        /// </summary>
        public static void LookAt2D(this Transform transform, Vector3 target)
        {
            float dx = target.x - transform.position.x;
            float dy = target.y - transform.position.y;
            if (dx == 0f && dy == 0f)
                return;
            float angle = Mathf.Atan2(dy, dx) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.Euler(0f, 0f, angle);
        }
    }
}
