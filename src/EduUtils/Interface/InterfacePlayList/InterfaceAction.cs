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
            if (string.IsNullOrEmpty(name))
                return null;
            int separator = name.LastIndexOf('_');
            if (separator <= 0)
                return null;
            CapElementType type;
            int id;
            if (!Enum.TryParse<CapElementType>(name.Substring(0, separator), true, out type)
                || !Enum.IsDefined(typeof(CapElementType), type)
                || !int.TryParse(name.Substring(separator + 1), out id))
                return null;
            return new ElementMetadata(type, id);
        }
    }
}
