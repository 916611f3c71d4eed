// Stand-in for the Unity engine (UnityEngine.Camera): an orthographic view of the fixed 1920x1080 screen.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private const float Width = 1920f, Height = 1080f;

        /// <summary>World units per screen pixel (orthographic size 5).</summary>
        private const float UnitsPerPixel = 2f * 5f / Height;

        /// <summary>
        /// The first enabled Camera on an active object tagged "MainCamera"; when there is none, one
        /// is made ("Main Camera" at (0, 0, -10), orthographic size 5).
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (Camera cam in Engine.LiveComponents<Camera>())
                {
                    if (cam.isEnabled && cam.gameObject.tag == "MainCamera" && cam.gameObject.activeInHierarchy)
                    {
                        return cam;
                    }
                }
                GameObject made = new GameObject("Main Camera");
                made.tag = "MainCamera";
                made.transform.position = new Vector3(0f, 0f, -10f);
                return made.AddComponent<Camera>();
            }
        }

        /// <summary>Screen pixels (origin bottom left) to world; z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            return new Vector3(cam.x + (position.x - Width * 0.5f) * UnitsPerPixel,
                cam.y + (position.y - Height * 0.5f) * UnitsPerPixel, cam.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            return new Vector3((position.x - cam.x) / UnitsPerPixel + Width * 0.5f,
                (position.y - cam.y) / UnitsPerPixel + Height * 0.5f, position.z - cam.z);
        }

        /// <summary>A ray from the screen point on the camera's plane, straight into the scene (+z).</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), Vector3.forward);
        }
    }
}
