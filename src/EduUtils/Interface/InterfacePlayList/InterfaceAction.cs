using System;
using EduUtils.Interface.CapitolInterface;

namespace EduUtils.Interface.InterfacePlayList
{
    /// <summary>
    /// One step of a chapter: a lesson or a game. The name says which element it is, as
    /// "TYPE_ID" (e.g. "LESSON_1", "GAME_2"); the scene is what gets loaded to run it.
    /// </summary>
    public class InterfaceAction
    {
        public string name;
        public string scene;

        public InterfaceAction(string name, string scene)
        {
            this.name = name;
            this.scene = scene;
        }

        /// <summary>
        /// The element type and id named by this action, or null if the name is not "TYPE_ID".
        /// </summary>
        public ElementMetadata parseName()
        {
            string[] parts = name.Split('_');
            CapElementType type;
            int id;
            if (parts.Length != 2 || !Enum.TryParse(parts[0], out type) || !int.TryParse(parts[1], out id))
                return null;
            return new ElementMetadata(type, id);
        }
    }
}
