using System.Collections.Generic;
using EduUtils.Interface.CapitolInterface;
using EduUtils.Interface.Navigation;

namespace EduUtils.Interface.InterfacePlayList
{
    /// <summary>
    /// An ordered playlist of lesson and game actions. currentIndex points at the action to run;
    /// it equals the number of actions once the chapter is done.
    /// </summary>
    public class Chapter
    {
        private const string MenuScene = "Interface";

        private readonly List<InterfaceAction> actions = new List<InterfaceAction>();
        public int currentIndex;

        public Chapter(params InterfaceAction[] actions)
        {
            this.actions.AddRange(actions);
        }

        public InterfaceAction CurrentAction
        {
            get { return getActionAt(currentIndex); }
        }

        /// <summary>
        /// The action at index, or null when index is out of range.
        /// </summary>
        public InterfaceAction getActionAt(int index)
        {
            if (index < 0 || index >= actions.Count)
                return null;
            return actions[index];
        }

        /// <summary>
        /// Makes current the first action that names the element; leaves the index as it is when
        /// none does.
        /// </summary>
        public void setCurrentActionFromElement(Element element)
        {
            if (element == null)
                return;
            for (int i = 0; i < actions.Count; i++)
            {
                if (element.isSameElementMetadata(actions[i].parseName()))
                {
                    currentIndex = i;
                    return;
                }
            }
        }

        /// <summary>
        /// Runs the current action by loading its scene. With done true the current action is
        /// finished first, so the next one runs. Past the last action the menu scene is loaded.
        /// </summary>
        public void ProccessAction(bool done)
        {
            if (done && currentIndex < actions.Count)
                currentIndex++;
            InterfaceAction action = CurrentAction;
            Navigator.getInstance().LoadLevel(action != null ? action.scene : MenuScene);
        }
    }
}
