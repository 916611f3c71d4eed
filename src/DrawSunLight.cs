/*
 * Runs one timed level in which the player drags a line out from the sun; the level is won once
 * the sun and flower triggers have both been entered since the last line was removed, before the
 * clock arrow finishes its turn. Start randomizes the letters and circles, wires the collider
 * events and starts the clock. Update turns the drag into a LineRenderer with an EdgeCollider2D
 * trigger, and a bad letter or a wood destroys that line. Results go out through
 * DrawSunLightLevelDone (1 won, 0 timed out) and through DoSound codes.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Events;

public class DrawSunLight : MonoBehaviour
{
    public float clockTime = 20;
    public SunController sunController;
    public ObjectSequence[] woods;
    public ParticleSystemCleaner goodEffectPrefab;
    public ParticleSystemCleaner smileyEffectPrefab;
    public ObjectSequence[] letters;
    public Transform clockArrow;
    public GameObject sun;
    public ObjectSequence flower;
    private LineRenderer line;
    private EdgeCollider2D edCol;
    public List<Vector2> colliderGridPoints;
    public List<Vector3> GridPointsList;
    private bool cannotDraw = false;
    private Vector3 mousePos;
    private bool doneLine = false;
    private bool drawing = false;
    private int lineCount = 0;
    /// <summary>
    /// The sun and flower triggers set these flags, and a win needs both; they are cleared whenever
    /// the current line is replaced or destroyed.
    /// </summary>
    private bool sunEntered;
    private bool flowerEntered;
    private Randomizer rndBadLetter;
    public event UnityAction<int> DrawSunLightLevelDone;
    public event UnityAction<int> DoSound;


    // Start is called before the first frame update
    void Start()
    {
        sun.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += SunTriggerEntered;
        flower.gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += FlowerTriggerEntered;
        foreach(ObjectSequence wood in woods)
        {
            wood.CurrentChild.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += WoodTriggerEntered;

        }

        // Draws bad-letter child indexes bounded by 2 and the last child index of the first
        // letter, so every letter is expected to share that child layout; Random.Range(0, 2) below
        // picks child 0 or 1 instead.
        rndBadLetter = new Randomizer(2,letters[0].children.Length - 1,false);
        bool wrongLetter = false;
        for(int i = 0;i < letters.Length; i++)
        {
            // The last letter is forced bad when none before it was, so every level has at least
            // one bad letter.
            if (i == letters.Length - 1 && !wrongLetter)
            {
                if (!rndBadLetter.randomRule.hasNumbersLeft())
                    rndBadLetter.randomRule.Reset();
                letters[i].setCurrentChildIndex(rndBadLetter.getRandom(false));
            }
            else
            {
                // About 60% of letters get child 0 or 1, and the rest get a drawn index and mark
                // that a bad one exists; e.g. with three letters, if neither of the first two took
                // the drawn branch the third is forced bad, otherwise the third goes through this
                // same choice.
                if (Random.value < 0.6f)
                    letters[i].setCurrentChildIndex(Random.Range(0, 2));
                else
                {
                    if (!wrongLetter)
                        wrongLetter = true;
                    if (!rndBadLetter.randomRule.hasNumbersLeft())
                        rndBadLetter.randomRule.Reset();
                    letters[i].setCurrentChildIndex(rndBadLetter.getRandom(false));
                }
            }
                letters[i].gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += LetterTriggerEntered;
                ObjectSequence circle = null;
                // The first child whose name contains "cerc" is taken as the letter's circle and
                // shown with a random child; the int Random.Range excludes its upper bound, so
                // each child index can come up.
                foreach (Transform t in letters[i].transform)
                {

                    if (t.name.Contains("cerc"))
                    {
                        circle = t.gameObject.GetComponent<ObjectSequence>();
                        break;
                    }

                }               

                if (circle != null)
                    circle.setCurrentChildIndex(Random.Range(0, circle.children.Length));

        }

        // One linear turn to -360 degrees over clockTime seconds; FastBeyond360 makes the tween do
        // the full turn, since -360 is the same angle as the start, and OnComplete runs EndLevel
        // unless a win kills the tween first.
        clockArrow.DORotate(new Vector3(0, 0, -360), clockTime, RotateMode.FastBeyond360).SetEase(Ease.Linear).OnComplete(EndLevel);
        
    }
    void LetterTriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Contacts are ignored while no line exists; the drawn line's object is named "lineHolder"
        // plus a count, which is what the name check looks for.
        if (line == null)
            return;
        if(other.name.Contains("lineHolder"))
        {
            // The handler is removed before the letter is judged, so each letter reacts once, even
            // to further contacts before it is destroyed.
            eventTarget.gameObject.GetComponent<ColliderEventSystem>().TriggerEntered -= LetterTriggerEntered;
            if(eventTarget.gameObject.GetComponent<ObjectSequence>().CurrentChild.name.Contains("good"))
            {
                // Code 2 makes the manager play its pick-up sound; code 0 makes it play the bad
                // sound and take a life.
                if(DoSound != null)
                    DoSound(2);
                Instantiate(goodEffectPrefab,eventTarget.transform.position,Quaternion.identity);
            }
            else
            {
                if(DoSound != null)
                    DoSound(0);
                DestroyLine();
            }
            Destroy(eventTarget.gameObject);
            
        }
    }

    void WoodTriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (line == null)
            return;
        if (other.name.Contains("lineHolder"))
        {
            // Touching wood removes the line with no sound and no life lost, so the player has to
            // draw again from the sun.
            DestroyLine();

        }
    }

    void EndLevel()
    {
        Debug.Log("Ran out of time");
        cannotDraw = true;
        if(DrawSunLightLevelDone != null)
            DrawSunLightLevelDone(0);
    }
    void FlowerTriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Whichever of sun and flower is entered second ends the level; DOKill(false) stops the
        // clock without running its OnComplete, so EndLevel cannot also report a timeout.
        flowerEntered = true;
        if (sunEntered)
        {
            clockArrow.DOKill(false);
            Debug.Log("Sun reached flower");
            if (DoSound != null)
                DoSound(1);
            Instantiate(smileyEffectPrefab, new Vector3(flower.transform.position.x,flower.transform.position.y+1,0),Quaternion.identity);
            flower.setCurrentChildIndex(1);
            cannotDraw = true;
            if(DrawSunLightLevelDone != null)
                DrawSunLightLevelDone(1);
        }
    }
    void SunTriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        sunEntered = true;
        if (flowerEntered)
        {
            clockArrow.DOKill(false);
            Debug.Log("Sun reached flower");
            if (DoSound != null)
                DoSound(1);
            Instantiate(smileyEffectPrefab, new Vector3(flower.transform.position.x, flower.transform.position.y + 1, 0), Quaternion.identity);            
            flower.setCurrentChildIndex(1);
            cannotDraw = true;
            if (DrawSunLightLevelDone != null)
                DrawSunLightLevelDone(1);
        }
    }

    /// <summary>
    /// True while the next press should start a new line, which only happens with the pointer over
    /// the sun; it is cleared once the line is made and set again when a button is released after
    /// drawing.
    /// </summary>
    private bool justCreated = true;
    // Update is called once per frame
    void Update()
    {
        if (cannotDraw)
            return;
        if (doneLine == true)
            return;
        //check if the user wants to make a line and instance a new line if they do.
        if (Input.GetMouseButton(0) || (Input.GetMouseButton(1)))
        {
            if(justCreated)
            {
                if (!sunController.mouseIsOnSun)
                    return;
                justCreated = false;
                GameObject lineHolder = new GameObject();
                lineHolder.name = "lineHolder" + lineCount;
                lineCount++;
                lineHolder.transform.parent = this.gameObject.transform;
                lineHolder.transform.position = Vector3.zero;
                // The kinematic Rigidbody2D lets the line's trigger collider raise 2D trigger
                // events without physics moving it.
                lineHolder.AddComponent<Rigidbody2D>().isKinematic = true;
                // A new line replaces the old one and clears both flags, so the sun and the flower
                // must be reached again by this line.
                if (line != null)
                {
                    Destroy(line.gameObject);
                    sunEntered = false;
                    flowerEntered = false;
                }
                line = lineHolder.AddComponent<LineRenderer>();
                line.material = new Material(Shader.Find("Sprites/Default"));
                line.sortingOrder = 1;
                line.positionCount = 0;
                line.startWidth = 0.2f;
                line.endWidth = 0.2f;
                line.startColor = new Color(1f, 0.886f, 0);
                line.endColor = new Color(1f, 0.886f, 0);
                line.useWorldSpace = true;
                GridPointsList = new List<Vector3>();
                colliderGridPoints = new List<Vector2>();
                edCol = null;
            }
            mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousePos.z = 0;            

            if (GridPointsList.Count >= 1)
            {
                // Points closer than 0.3 units to the last kept one are skipped; e.g. a drag of
                // 0.2 units adds nothing until the pointer is 0.3 away from that point.
                if (Vector3.Distance(GridPointsList[GridPointsList.Count - 1], mousePos) < 0.3f)
                    return;
            }

            //check if the mousePos is a new position.
            if (!GridPointsList.Contains(mousePos))
            {
                drawing = true;
                //this is a new position so add it to the grid
                GridPointsList.Add(mousePos);
                //also add to the second list for creating an edge collider
                colliderGridPoints.Add(new Vector2(mousePos.x, mousePos.y));
                // The edge collider is added at the third point, and its points are replaced with
                // the whole list on each new point.
                if (colliderGridPoints.Count > 2)
                {
                    if (line == null)
                        return;
                    if (edCol == null)
                        edCol = line.gameObject.AddComponent<EdgeCollider2D>();
                    edCol.points = colliderGridPoints.ToArray();
                    edCol.isTrigger = true;
                }
                //increase the number of points in the line
                line.positionCount = GridPointsList.Count;
                //set that gridPoint to this new positionCount
                line.SetPosition(GridPointsList.Count - 1, GridPointsList[GridPointsList.Count - 1]);
            }
        }
        else if (drawing)
            justCreated = true;
    }

    void DestroyLine()
    {
        Destroy(line.gameObject);
        //make the line null
        line = null;
        sunEntered = false;
        flowerEntered = false;
    }
}
