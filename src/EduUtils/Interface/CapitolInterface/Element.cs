using UnityEngine;

namespace EduUtils.Interface.CapitolInterface
{
    /// <summary>
    /// A lesson or game entry on the chapter screen.
    /// </summary>
    public class Element : MonoBehaviour
    {
        public CapElementType type;
        public int ElementID;

        public bool isSameElementMetadata(ElementMetadata metadata)
        {
            return metadata != null && metadata.type == type && metadata.id == ElementID;
        }
    }
}
