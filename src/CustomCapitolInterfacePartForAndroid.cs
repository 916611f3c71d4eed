/*
 * Builds a chapter menu from the chapter currently selected in ActionList. It activates one
 * capitol object, sorts that object's Element children into lesson and game lists, and hooks mouse
 * events on them. Every selection goes through the ActiveELement setter, which calls JumpTo to
 * move the indicator and refresh it. The starting selection is matched to the chapter's current
 * action by metadata, with the first lesson as the fallback. A single click selects an element; a
 * double click or the play button hands the selection to the chapter to run, and the back button
 * loads the Interface scene.
 */
using EduUtils.Events;
using EduUtils.Interface.CapitolInterface;
using EduUtils.Interface.InterfacePlayList;
using EduUtils.Interface.Navigation;
using EduUtils.Sound;
using UnityEngine;
using System.Collections.Generic;

public class CustomCapitolInterfacePartForAndroid : MonoBehaviour
{
    public int reduceCapitolNumberBy;
    public GameObject backButton;
    public Indicator indicator;
    public GameObject playButton;
    public GameObject[] capitols;
    private Element _activeElement;
    private List<Element> lessonElements = new List<Element>();
    private List<Element> gameElements = new List<Element>();
    public AudioClip[] capitolInterfaceSounds;

    public Element ActiveELement
    {
        get => _activeElement;

        set
        {
            _activeElement = value;
            // render update
            JumpTo();
        }
    }


    void Start()
    {
        // initialize based on values from action chapter
        int capitolIndex = ActionList.currentChapterIndex - reduceCapitolNumberBy;
        // The capitol is picked by chapter index minus reduceCapitolNumberBy; for example, chapter
        // index 5 with an offset of 3 activates capitols[2]. The result must fall inside the
        // array.
        GameObject capitol = capitols[capitolIndex];
        capitol.SetActive(true);
        // Only direct children are scanned, and children without an Element component are skipped.
        // Any type other than GAME counts as a lesson.
        foreach (Transform child in capitol.transform)
        {
            Element currElement = child.gameObject.GetComponent<Element>();
            if (currElement != null)
            {
                if (currElement.type == CapElementType.GAME)
                {
                    gameElements.Add(currElement);
                }
                else
                {
                    lessonElements.Add(currElement);
                }
                // GetOrAddComponent reuses an existing MouseEventSystem instead of adding a second
                // one.
                currElement.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += doElementClick;
            }
        }

        // addSounds
        EduUtils.Sound.SoundManager.getInstance().addSounds(capitolInterfaceSounds, SoundManager.getInstance().getLayerByName(Sounds.VOICE));

        //update active element based on values from action chapter
        SelectActive();

        //setup button event
        backButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += handleGoBack;
        playButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += handlePlay;
    }

    private void SelectActive()
    {
        //initialize base on values from action chapter
        InterfaceAction currentAction = ActionList.currentChapter.CurrentAction;
        if (currentAction == null )
            currentAction = ActionList.currentChapter.getActionAt(ActionList.currentChapter.currentIndex - 1);
        if(currentAction == null)
        {
            // With no action to match, the first lesson is selected, so at least one lesson
            // element must exist.
            ActiveELement = lessonElements[0];
        }
        else
        {
            // search for elem with that metadata
            foreach (var item in lessonElements)
            { 
                // Lessons are searched before games, so a name matching both selects the lesson.
                // If nothing matches, ActiveELement keeps its value and the indicator is not
                // moved.
                if ( item.isSameElementMetadata(currentAction.parseName()) )
                {
                    ActiveELement = item;
                    return;
                }
            }

            foreach (var item in gameElements)
            {
                if (item.isSameElementMetadata(currentAction.parseName()))
                {
                    ActiveELement = item;
                    return;
                }
            }
        }
    }

    void handleGoBack(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            Navigator.getInstance().LoadLevel("Interface");
        }
    }

    protected virtual void handlePlay(GameObject target ,MouseEventType type)
    {
        if (type == MouseEventType.CLICK )
        {
            // The selected element is written back into the chapter as its current action before
            // the chapter processes it.
            ActionList.currentChapter.setCurrentActionFromElement(ActiveELement);
            ActionList.currentChapter.ProccessAction(false);
        }

    }

    // both click and doubleClick to play
    // first click single here
    void doElementClick(GameObject targetObject, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            Element element = targetObject.GetComponent<Element>();
            ActiveELement = element;
        }
        if (type == MouseEventType.DOUBLE_CLICK)
        {
            // A double click plays whatever ActiveELement currently holds. It calls handlePlay
            // with CLICK so that method's type check passes.
            handlePlay(targetObject, MouseEventType.CLICK);
        }
    }

    // move stuff and all
    void JumpTo()
    {
        // The indicator is placed on the element first, and then UpdateIndicator chooses which
        // marker to show.
        indicator.gameObject.transform.position = ActiveELement.gameObject.transform.position;
        indicator.UpdateIndicator(ActiveELement);
    }

    void Update()
    {
    }


}
