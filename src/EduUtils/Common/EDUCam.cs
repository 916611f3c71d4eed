using UnityEngine;

namespace EduUtils.Common
{
    /// <summary>
    /// The games' camera helper: one per scene, made on first use if the scene has none.
    /// </summary>
    public class EDUCam : MonoBehaviour
    {
        private static EDUCam instance;

        public static EDUCam Instance
        {
            get
            {
                if (instance == null)
                    instance = new GameObject("EDUCam").AddComponent<EDUCam>();
                return instance;
            }
        }

        /// <summary>
        /// The pointer position in screen space, as Camera.ScreenPointToRay takes it.
        /// </summary>
        public Vector3 mousePosition
        {
            get { return Input.mousePosition; }
        }

        private void Awake()
        {
            if (instance == null)
                instance = this;
        }
    }
}
