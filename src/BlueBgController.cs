/*
 * Keeps isMouseOverBlue true while the pointer is over this object's collider.
 */
using UnityEngine;

public class BlueBgController : MonoBehaviour
{
    public bool isMouseOverBlue;
    void OnMouseEnter()
    {
        isMouseOverBlue = true;
    }
    void OnMouseExit()
    {
        isMouseOverBlue = false;
    }
}
