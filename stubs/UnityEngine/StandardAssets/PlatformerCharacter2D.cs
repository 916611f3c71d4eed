// Stand-in for Unity's Standard Assets (UnityStandardAssets._2D.PlatformerCharacter2D): only the speed setting.
namespace UnityStandardAssets._2D
{
    public class PlatformerCharacter2D : UnityEngine.MonoBehaviour
    {
        public float m_MaxSpeed = 10f;
    }
}
