using UnityEngine;

namespace EduUtils.Interface.CapitolInterface
{
    /// <summary>
    /// Marks the selected element on the chapter screen. The screen moves it onto the element, then
    /// calls UpdateIndicator so a subclass can show the marker that fits the element.
    /// </summary>
    public class Indicator : MonoBehaviour
    {
        public virtual void UpdateIndicator(Element interfaceElement)
        {
        }
    }
}
