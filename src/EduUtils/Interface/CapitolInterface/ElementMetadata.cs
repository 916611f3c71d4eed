namespace EduUtils.Interface.CapitolInterface
{
    /// <summary>
    /// What a playlist action names: the element type and its id (see InterfaceAction.parseName).
    /// </summary>
    public class ElementMetadata
    {
        public CapElementType type;
        public int id;

        public ElementMetadata(CapElementType type, int id)
        {
            this.type = type;
            this.id = id;
        }
    }
}
