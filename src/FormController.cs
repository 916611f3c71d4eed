/*
 * Shows the highlight object while the cursor is over this collider and hides it when the cursor
 * leaves.
 */
using EduUtils.Events;
using UnityEngine;

public class FormController : MonoBehaviour
{
    public GameObject highlight;

    void OnMouseEnter()
    {
        highlight.SetActive(true);
    }

    void OnMouseExit()
    {
        highlight.SetActive(false);
    }

}
