// Stand-in for the Unity engine (UnityEngine.Rigidbody2D): keeps what is set on it; never moves by itself (DESIGN D6).
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1f;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        /// <summary>
        /// Changes velocity as one physics step would: an impulse by force/mass at once, a force by
        /// force/mass over Time.fixedDeltaTime. Only dynamic bodies take forces, as in Unity.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic)
            {
                return;
            }
            Vector2 dv = force / mass;
            velocity += mode == ForceMode2D.Impulse ? dv : dv * Time.fixedDeltaTime;
        }

        public bool IsSleeping()
        {
            return velocity == Vector2.zero && angularVelocity == 0f;
        }
    }
}
