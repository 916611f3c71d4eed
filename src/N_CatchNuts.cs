/*
 * Runs a catch-the-N round. Nuts show letter sprites chosen through ObjectSequence, and a
 * repeating BlinkNut call highlights one nut at a time, each nut at most once. Clicking the
 * highlighted nut sends it to the basket when its letter's name contains n or N. Otherwise the
 * click costs a life and the scene spider carries the nut off. When the highlight moves on from an
 * unclicked nut, a missed N costs a life, and a spawned spider removes the nut in either case. A
 * click cancels the repeating call and the end of the nut's animation restarts it, while canClick,
 * currentNutIndex and nutWasUsed carry state between these paths.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class N_CatchNuts : MainGameScript {
    public LifeHUD lifeHUD;

    public AudioClip goodFX; //sfx
    public AudioClip badFX; //sfx

    public ParticleSystemCleaner goodEffectPrefab;

    public GameObject spiderPrefab;
    public GameObject blinkNut;
    public GameObject[] nuts;
    public SpriteRenderer[] nutRenderers;
    public ObjectSequence[] nutSequences;
    public Transform spiderTransform;
    public Animator spiderAnimator;
    public Transform basketTransform;
    public Transform middleFlyTransform;
    public int numberOfNLetters = 5;
    public float blinkNutTime = 5;
    public float nutBlinkSpeed = 0.2f;
    public float timeCalcSpeed = 0.1f;
    public float spiderUpYCoord = 6.88f;
    public float movingSpiderTime = 0.11f;
    public bool canClick;

    /// <summary>
    /// Draws nut indexes without repetition; when it runs out, every nut has been highlighted and
    /// BlinkNut ends the round.
    /// </summary>
    private Randomizer rndNut;
    /// <summary>
    /// Supplies sequence child indexes for wrong letters, starting at 2 because indexes 0 and 1 are
    /// the N letters that putQ places.
    /// </summary>
    private Randomizer rndNutSequence;
    /// <summary>
    /// Index of the nut currently highlighted; it stays -1 until the first BlinkNut, and
    /// StopBlinking treats -1 as nothing to clear.
    /// </summary>
    private int currentNutIndex = -1;
    private TimeCalculator timeCalc;
    /// <summary>
    /// Set when the highlighted nut is clicked, so StopBlinking neither penalizes that nut nor
    /// sends a spider for a nut already handled.
    /// </summary>
    private bool nutWasUsed;
    private int goodNLettersCount;
    private Coroutine blinkCoroutine;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;

    void Start() {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        rndNut = new Randomizer(nuts, false);
        rndNutSequence = new Randomizer(2, nutSequences[0].children.Length - 1, false);
        timeCalc = new TimeCalculator(1f, timeCalcSpeed);

        foreach (GameObject nut in nuts) {
            // Every nut reports to NutClicked, but only the highlighted one is acted on there.
            nut.GetOrAddComponent<MouseEventSystem>().MouseEvent += NutClicked;
        }

        putQ();
    }


    private void NutClicked(GameObject target, MouseEventType type) {
        if (type == MouseEventType.DOWN && canClick) {
            int targetIndex = System.Array.IndexOf<GameObject>(nuts, target);

            // Clicks on any nut other than the highlighted one are ignored.
            if (targetIndex != currentNutIndex) {
                return;
            }

            // Unsubscribing means a click can handle each nut at most once.
            target.GetComponent<MouseEventSystem>().MouseEvent -= NutClicked;

            // Stops the repeating BlinkNut so that no new nut is highlighted while this one
            // animates; HideNut or SpiderMoveUpFinished restarts it.
            CancelInvoke();
            canClick = false;
            StopCoroutine(blinkCoroutine);
            blinkNut.SetActive(false);

            nutWasUsed = true;

            // A letter counts as N when the current child's name contains n or N; StopBlinking
            // uses the same test to decide the penalty.
            if (nutSequences[targetIndex].CurrentChild.name.Contains("n") || nutSequences[targetIndex].CurrentChild.name.Contains("N")) {
                Debug.Log("GOOD CLICK");
                //sound
                sManager.Play(goodFXClip);

                goodNLettersCount++;
                Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity);
                // Raising the sorting layers keeps the flying nut and its letter drawn in front.
                nuts[targetIndex].GetComponent<SpriteRenderer>().sortingLayerName = "foreground3";
                nutSequences[targetIndex].CurrentChild.GetComponent<SpriteRenderer>().sortingLayerName = "foreground4";

                // Each leg runs at half the time calcTime gives, and the second tween waits time1
                // so it starts when the first arrives. With 0.8 s and 0.6 s from calcTime, the nut
                // reaches the midpoint at 0.4 s and the basket at 0.7 s.
                float time1 = timeCalc.calcTime(nutSequences[targetIndex].transform.position, middleFlyTransform.position);
                time1 /= 2;

                nutSequences[targetIndex].transform.DOMove(middleFlyTransform.position, time1).SetEase(Ease.Linear);

                float time2 = timeCalc.calcTime(middleFlyTransform.position, basketTransform.position);
                nutSequences[targetIndex].transform.DOMove(basketTransform.position, time2/2).SetEase(Ease.Linear).SetDelay(time1).OnComplete(() => {
                    HideNut(targetIndex);
                });
            }
            else {
                Debug.Log("BAD CLICK");
                // sound
                sManager.Play(badFXClip);

                // decreaseLifes returns the lives left, and zero ends the round as lost before any
                // spider moves.
                int decrease = lifeHUD.decreaseLifes();
                if (decrease == 0) {
                    CancelInvoke();
                    canClick = false;
                    Debug.Log("END GAME BAD");
                    die(0);
                    return;
                }

                // The spider is first placed directly above the nut, so the tween below only has
                // to lower it.
                spiderTransform.position = new Vector3(target.transform.position.x, spiderTransform.position.y, 0);

                float time = timeCalc.calcTime(spiderTransform.position, target.transform.position);
                spiderTransform.DOMoveY(target.transform.position.y, time).SetEase(Ease.Linear).OnComplete(() => {
                    SpiderGrabNut(spiderTransform, spiderAnimator, targetIndex);
                });
            }
        }
    }


    /// <summary>
    /// Called when the nut lands in the basket. It hides the nut, ends the round as won once enough
    /// N letters are caught, and otherwise resumes highlighting.
    /// </summary>
    private void HideNut(int targetIndex) {
        nutSequences[targetIndex].gameObject.SetActive(false);

        if (goodNLettersCount >= numberOfNLetters) {
            CancelInvoke();
            canClick = false;
            Debug.Log("END GAME GOOD");
            die(1);
            return;
        }

        // A zero delay highlights the next nut immediately.
        InvokeRepeating("BlinkNut", 0, blinkNutTime);
        canClick = true;
    }


    /// <summary>
    /// Parenting the nut's sequence to the spider makes it ride along during the climb.
    /// </summary>
    private void SpiderGrabNut(Transform spiderTransform, Animator spiderAnimator, int targetIndex) {
        spiderAnimator.Play("moving_spider", 0);
        nutSequences[targetIndex].transform.parent = spiderTransform;
        StartCoroutine(MoveSpiderUp(spiderTransform, spiderAnimator, targetIndex));
    }


    /// <summary>
    /// Waits movingSpiderTime with the moving animation playing, then lifts the spider straight up
    /// to spiderUpYCoord.
    /// </summary>
    private IEnumerator MoveSpiderUp(Transform spiderTransform, Animator spiderAnimator, int targetIndex) {
        yield return new WaitForSeconds(movingSpiderTime);

        Vector3 positionTarget = new Vector3(spiderTransform.position.x, spiderUpYCoord, 0);
        float time = timeCalc.calcTime(spiderTransform.position, positionTarget);
        spiderTransform.DOMoveY(positionTarget.y, time).SetEase(Ease.Linear).OnComplete(() => {
            SpiderMoveUpFinished(spiderTransform, spiderAnimator, targetIndex);
        });
    }


    /// <summary>
    /// Ends a spider's trip by detaching and hiding the nut.
    /// </summary>
    private void SpiderMoveUpFinished(Transform spiderTransform, Animator spiderAnimator, int targetIndex) {
        spiderAnimator.Play("idle_spider", 0);
        nutSequences[targetIndex].transform.parent = null;
        nutSequences[targetIndex].gameObject.SetActive(false);

        // A spider whose name contains original is kept and restarts the highlighting that the
        // click had cancelled. Any other spider is destroyed, since the repeating BlinkNut was
        // never stopped for it.
        if (spiderTransform.name.Contains("original")) {
            InvokeRepeating("BlinkNut", 0, blinkNutTime);
            canClick = true;
        }
        else {
            Destroy(spiderTransform.gameObject);
        }
    }


    /// <summary>
    /// Assigns letters before play: numberOfNLetters distinct random nuts get child index 0 or 1
    /// (an N letter), and the rest get wrong-letter indexes, with duplicate picks redrawn. nuts and
    /// nutSequences are indexed interchangeably, so they are parallel arrays of the same length.
    /// </summary>
    private void putQ() {
        List<int> putQIndices = new List<int>();

        // PUT N GOOD LETTERS (index 0-1)
        for (int i = 0; i < numberOfNLetters; ) {
            int targetIndex = Random.Range(0, nuts.Length);
            if (putQIndices.Contains(targetIndex)) {
                continue;
            }
            putQIndices.Add(targetIndex);
            // Random.Range with ints excludes the upper bound, so this yields 0 or 1.
            nutSequences[targetIndex].setCurrentChildIndex(Random.Range(0, 2));
            i++;
        }

        // PUT BAD LETTERS (index 2 and up)
        for (int i = 0; i < (nutSequences.Length - numberOfNLetters); ) {
            int targetIndex = Random.Range(0, nuts.Length);
            if (putQIndices.Contains(targetIndex)) {
                continue;
            }
            putQIndices.Add(targetIndex);
            // When there are more wrong-letter nuts than wrong letters, the pool is reset and
            // letters repeat.
            if(!rndNutSequence.randomRule.hasNumbersLeft())
            {
                rndNutSequence.randomRule.Reset();
            }
            nutSequences[targetIndex].setCurrentChildIndex(rndNutSequence.getRandom(false));
            i++;
        }

        // Highlighting starts at once, with zero delay.
        InvokeRepeating("BlinkNut", 0, blinkNutTime);
        canClick = true;
    }


    /// <summary>
    /// Runs at the start of each BlinkNut tick to settle the nut that was highlighted before it.
    /// </summary>
    private void StopBlinking() {
        if (currentNutIndex > -1) {
            // Copied because BlinkNut changes currentNutIndex before the spider's tween finishes.
            int tempNutIndex = currentNutIndex;

            StopCoroutine(blinkCoroutine);
            blinkNut.SetActive(false);

            // Only an unclicked nut is handled here. A missed N costs a life, a wrong letter costs
            // nothing, and a new spider removes the nut in both cases.
            if (!nutWasUsed) {

                // BAD: NOT CLICKED GOOD: N
                if (nutSequences[currentNutIndex].CurrentChild.name.Contains("n") || nutSequences[currentNutIndex].CurrentChild.name.Contains("N")) {
                    Debug.Log("GOOD NUT NOT CLICKED");
                    // sound
                    sManager.Play(badFXClip);

                    int decrease = lifeHUD.decreaseLifes();
                    if (decrease == 0) {
                        CancelInvoke();
                        canClick = false;
                        Debug.Log("END GAME BAD");
                        die(0);
                        return;
                    }
                }

                // The spider is spawned at the scene spider's height, shifted above the nut, then
                // lowered onto it.
                GameObject secondSpider = Instantiate(spiderPrefab, spiderTransform.position, Quaternion.identity);
                secondSpider.transform.position = new Vector3(nuts[tempNutIndex].transform.position.x, secondSpider.transform.position.y, 0);

                float time = timeCalc.calcTime(secondSpider.transform.position, nuts[tempNutIndex].transform.position);
                secondSpider.transform.DOMoveY(nuts[tempNutIndex].transform.position.y, time).SetEase(Ease.Linear).OnComplete(() => {
                    SpiderGrabNut(secondSpider.transform, secondSpider.GetComponent<Animator>(), tempNutIndex);
                });
            }
        }
    }


    /// <summary>
    /// Repeats every blinkNutTime seconds through InvokeRepeating.
    /// </summary>
    private void BlinkNut() {
        StopBlinking();

        nutWasUsed = false;

        // Once every nut has been highlighted, the round ends with die(1).
        if (!rndNut.randomRule.hasNumbersLeft()) {
            CancelInvoke();
            canClick = false;
            Debug.Log("END GAME GOOD");
            die(1);
            return;
        }

        currentNutIndex = rndNut.getRandom(false);
        Debug.Log("currentNutIndex: " + currentNutIndex);

        // The highlight sprite is moved onto the chosen nut's sequence before blinking starts.
        blinkNut.transform.position = nutSequences[currentNutIndex].transform.position;
        blinkCoroutine = StartCoroutine(BlinkAnimation(currentNutIndex));
    }


    /// <summary>
    /// Toggles the highlight every nutBlinkSpeed seconds until StopCoroutine ends it; a spider's
    /// climb keeps running.
    /// </summary>
    private IEnumerator BlinkAnimation(int nutIndex) {
        while (true) {
            yield return new WaitForSeconds(nutBlinkSpeed);
            blinkNut.SetActive(!blinkNut.activeSelf);
        }
    }
}
