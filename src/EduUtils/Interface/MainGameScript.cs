using EduUtils.Interface.InterfacePlayList;
using EduUtils.Interface.Navigation;
using UnityEngine;

namespace EduUtils.Interface
{
    /// <summary>
    /// Base of every mini-game. The game ends with die(1) (win) or die(0) (loss); the playlist then
    /// moves on, which loads another scene.
    /// </summary>
    public class MainGameScript : MonoBehaviour
    {
        /// <summary>
        /// The result given to the first die() call; null while the game has not ended.
        /// </summary>
        public int? Result { get; private set; }

        public void die(int result)
        {
            if (Result.HasValue)
                return;
            Result = result;
            Debug.Log("die(" + result + "): " + (result == 1 ? "won" : "lost"));

            Navigator navigator = Navigator.getInstance();
            if (ActionList.currentChapter != null && !navigator.isLoading)
                ActionList.currentChapter.ProccessAction(true);
            else
                navigator.LoadLevel("Interface");
        }
    }
}
