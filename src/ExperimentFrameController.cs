/*
 * Hovering shows this frame's highlight and asks the Experimente on SCRIPT to speak this frame's
 * index; leaving hides the highlight and stops speech.
 */
using UnityEngine;

public class ExperimentFrameController : MonoBehaviour
{
    public GameObject mouseOverFrame;

    Experimente mainScript;
    int thisIndex;

    // Start is called before the first frame update
    void Start()
    {
        mainScript = GameObject.Find("SCRIPT").GetComponent<Experimente>();
        // A name like frame_3 yields 3; the text after the first underscore must be an integer.
        thisIndex = int.Parse(name.Split('_')[1]);
    }

    void OnMouseEnter()
    {
        mouseOverFrame.SetActive(true);
        mainScript.SaySpeech(thisIndex);
    }

    void OnMouseExit()
    {
        mouseOverFrame.SetActive(false);
        mainScript.StopSpeech();
    }
}
