/*
 * Sits on each grid slot and caches the ObjectSequence of the slot's first child. It forwards
 * mouse press, release and enter to the BuilLetterD on the object named "SCRIPT", doing nothing
 * while canClick is false.
 */
using UnityEngine;
using EduUtils.Visual;

public class CellLetterController : MonoBehaviour
{
    BuilLetterD mainScript;
    ObjectSequence thisSequence;

    void Start()
    {
        mainScript = GameObject.Find("SCRIPT").GetComponent<BuilLetterD>();
        SetSequence();
    }

    /// <summary>
    /// Must be called again whenever the slot's child changes, as UpgradeLetter does after moving
    /// or spawning a cell.
    /// </summary>
    public void SetSequence()
    {
        thisSequence = transform.GetChild(0).gameObject.GetComponent<ObjectSequence>();
    }

    void OnMouseDown()
    {
        if (!mainScript.canClick)
        {
            return;
        }
        if (thisSequence == null)
        {
            return;
        }
        mainScript.MousePressed(thisSequence);
    }

    void OnMouseUp()
    {
        if (!mainScript.canClick)
        {
            return;
        }
        mainScript.MouseReleased();
    }

    void OnMouseEnter()
    {
        if (!mainScript.canClick)
        {
            return;
        }
        // Entering a cell only extends a chain that has already been started by a press.
        if (mainScript.chain == null)
        {
            return;
        }
        if (mainScript.chain.Count < 1)
        {
            return;
        }
        // Cells already in the chain are skipped, so dragging back over a selected cell is neither
        // added again nor treated as a mismatch.
        if (!mainScript.chain.Contains(thisSequence))
        {
            mainScript.CellEntered(thisSequence);
        }
    }

}
