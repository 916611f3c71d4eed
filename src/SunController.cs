/*
 * Tracks pointer hover; DrawSunLight starts a line only while mouseIsOnSun is true.
 */
using UnityEngine;

public class SunController : MonoBehaviour
{
    public bool mouseIsOnSun;
    void OnMouseEnter()
    {
        mouseIsOnSun = true;
    }
    void OnMouseExit()
    {
        mouseIsOnSun = false;
    }
}
