using EduUtils.Interface.Navigation;
using UnityEngine;

namespace EduUtils.Common
{
    /// <summary>
    /// The in-game close button (needs a Collider2D): a click leaves the game for the menu.
    /// </summary>
    public class GameCloseButton : MonoBehaviour
    {
        private void OnMouseUpAsButton()
        {
            Navigator.getInstance().LoadLevel("Interface");
        }
    }
}
