using UnityEngine;

namespace EduUtils.Interface
{
    /// <summary>
    /// Base of the interface's buttons. A button subscribes its own MouseEventSystem for clicks.
    /// </summary>
    public class InterfaceButton : MonoBehaviour
    {
    }
}
