/*
 * Runs an apple shooting round: static and moving apples show letters, and the player clicks
 * spikes that fly to a target. A spike's trigger on an apple decides the outcome. putQ assigns
 * letters to both apple sets, starts the moving apples one by one and enables clicks. SpikeClicked
 * launches a spike, and ResetSpike returns it either when its tween completes or when
 * AppleTriggerEntered stops it on a hit. A hit on an apple showing child index 0 or 1 counts as
 * good and four good hits win; other hits cost a life, and running out of lives or apples ends
 * with die(0).
 */
using System.Collections;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.Sound;
using UnityEngine;

public class A_ShootApples : MainGameScript
{
    [Header ("GameObjects")] 
    public LifeHUD lifeHUD;

    public float movingApplesMoveDistance = 20f;
    public float movingApplesSpeed = 10f;
    public float intervalBetweenMovingApples = 2;
    public float spikeMoveSpeed = 1f;
    
    [Header ("Effects")] 
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;
    public ParticleSystemCleaner poofEffectPrefab;
    [Header ("GameObjects")] 
    public ObjectSequence face;
    public ObjectSequence[] staticApples;
    public ObjectSequence[] movingApples;
    public GameObject[] spikes;

    public bool canClick;
    
    private Randomizer rndApple;
    /// <summary>
    /// Start positions of the moving apples, indexed like movingApples, used to restart each apple
    /// after it crosses its distance.
    /// </summary>
    private Vector3[] movingApplesInitialPositions;
    /// <summary>
    /// Indexed like spikes; ResetSpike finds a spike's slot with Array.IndexOf.
    /// </summary>
    private Vector3[] spikeInitialPositions;
    /// <summary>
    /// Good hits so far; SetLetters puts one index 0 apple and one index 1 apple in each array, so
    /// four is the total across both arrays.
    /// </summary>
    private int goodAppleCount;

    private SoundManager sManager;
    private SoundClip goodFXClip, badFXClip, clickFXClip;
    
    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        foreach (ObjectSequence obj in staticApples)
        {
            obj.gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += AppleTriggerEntered;
        }

        foreach (ObjectSequence obj in movingApples)
        {
            obj.gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += AppleTriggerEntered;
        }

        foreach (GameObject obj in spikes)
        {
            obj.GetOrAddComponent<MouseEventSystem>().MouseEvent += SpikeClicked;
        }

        movingApplesInitialPositions = new Vector3[movingApples.Length];
        for (int i = 0; i < movingApplesInitialPositions.Length; i++)
        {
            movingApplesInitialPositions[i] = movingApples[i].transform.position;
        }

        spikeInitialPositions = new Vector3[spikes.Length];
        for (int i = 0; i < spikeInitialPositions.Length; i++)
        {
            spikeInitialPositions[i] = spikes[i].transform.position;
        }

        //in staticApple primele doua pozitii sunt pentru a e/u la final
        rndApple = new Randomizer(2, staticApples[0].children.Length-1, false);
        
        putQ();
    }

    private void SpikeClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick)
        {
            // Unsubscribed while in flight so the spike cannot be relaunched; ResetSpike
            // subscribes it again.
            target.GetComponent<MouseEventSystem>().MouseEvent -= SpikeClicked;
            sManager.Play(clickFXClip);
            // The spike's first child marks where it flies; spikeMoveSpeed is passed as the tween
            // duration in seconds.
            Vector3 pos = target.transform.GetChild(0).position;
            target.transform.DOMove(pos, spikeMoveSpeed, false).SetEase(Ease.Linear)
                  .OnComplete(() => { ResetSpike(target); });
        }
    }

    private void ResetSpike(GameObject spike)
    {
        int index = System.Array.IndexOf(spikes, spike);
        // Snaps the spike home and re-enables clicks on it; called both from the tween's
        // completion and from a hit.
        spike.transform.position = spikeInitialPositions[index];
        spike.GetComponent<MouseEventSystem>().MouseEvent += SpikeClicked;
    }

    private void AppleTriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Only colliders tagged "spike" count; apples touching anything else are ignored.
        if (other.tag != "spike")
            return;
        // Unsubscribing stops the same apple from scoring twice before it is destroyed.
        eventTarget.gameObject.GetComponent<ColliderEventSystem>().TriggerEntered -= AppleTriggerEntered;
        
        // Killing the spike's tween without completing it means its OnComplete reset does not run,
        // so ResetSpike is called directly below.
        DOTween.Kill(other.transform);
        DOTween.Kill(eventTarget.transform);
        ParticleSystemCleaner poof = Instantiate(poofEffectPrefab, eventTarget.transform.position, Quaternion.identity);
        poof.ParticleSystemDone += PoofEffectDone;
        
        ResetSpike(other.gameObject);

        // The shown child index is the letter on the apple: 0 and 1 are the target letters, 2 and
        // above come from rndApple.
        int currentIndex = (int)(eventTarget.gameObject.GetComponent<ObjectSequence>().CurrentChildIndex);
        if (currentIndex ==0 || currentIndex ==1) //litera e/u

        {
            Debug.Log("GOOD APPLE SPIKED");
            sManager.Play(goodFXClip);
            face.setCurrentChildIndex(0);
            //correct lit
            goodAppleCount++;
            if (goodAppleCount >= 4)
            {
                canClick = false;
                // Stops StartMovingApples so no further apple is launched; the running tweens are
                // killed next.
                StopAllCoroutines();
                foreach (ObjectSequence obj in movingApples)
                {
                    if (obj != null)
                        DOTween.Kill(obj.transform);
                }

                Debug.Log("END GAME GOOD");
                die(1);
            }
        }
        else
        {
            Debug.Log("BAD APPLE SPIKED");
            sManager.Play(badFXClip);
            face.setCurrentChildIndex(1);
            // The game ends when decreaseLifes returns 0; the early return skips the Destroy and
            // the apple check below.
            if (lifeHUD.decreaseLifes() == 0)
            {
                // end game bad
                canClick = false;
                StopAllCoroutines();
                foreach (ObjectSequence obj in movingApples)
                {
                    if (obj != null)
                        DOTween.Kill(obj.transform);
                }
                Debug.Log("END GAME BAD");
                die(0);
                return;
            }
        }

        Destroy(eventTarget.gameObject);

        // colectat toate merele "gAlA"
        if (NoMoreApples())
        {
            canClick = false;
            StopAllCoroutines();
            foreach (ObjectSequence obj in movingApples)
            {
                if (obj != null)
                    DOTween.Kill(obj.transform);
            }

            Debug.Log("END GAME BAD");
            die(0);
        }
    }
    
    //return true if there are no more apples 
    private bool NoMoreApples()
    {
        // Destroyed apples compare equal to null under Unity's object equality, so the result is
        // true only when no slot in either array holds a live apple.
        bool end = true;

        foreach (ObjectSequence obj in staticApples)
        {
            if (obj != null)
            {
                end = false;
                break;
            }
        }

        if (end)
        {
            foreach (ObjectSequence obj in movingApples)
            {
                if (obj != null)
                {
                    end = false;
                    break;
                }
            }
        }

        return end;
    }

    private void PoofEffectDone(ParticleSystemEvent target)
    {
        // Returns the face to child 0 after the bad face set by a wrong hit.
        face.setCurrentChildIndex(0);
    }

    //punere intrebare gen
    private void putQ()
    {
        SetLetters(staticApples);
        SetLetters(movingApples);
        StartCoroutine(StartMovingApples());
        canClick = true;
    }

    private void SetLetters(ObjectSequence[] apples)
    {
        // Places letter 0 at a random slot i and letter 1 at a slot j that is neither i nor next
        // to it: with 5 apples and i = 2, j can only be 0 or 4.
        int i = Random.Range(0, apples.Length);
        apples[i].setCurrentChildIndex(0);
        int j;
        do
        {
            j = Random.Range(0, apples.Length);
        } while (j == i || j == (i - 1) || j == (i + 1));

        apples[j].setCurrentChildIndex(1);
        //sets other random
        for (int k = 0; k < apples.Length; k++)
        {
            if (k != i && k != j)
            {
                // Every other slot gets an index from rndApple, which is reset when exhausted so
                // filling never stops short.
                if (!rndApple.randomRule.hasNumbersLeft())
                    rndApple.randomRule.Reset();
                apples[k].setCurrentChildIndex(rndApple.getRandom(false));
            }
        }
    }

    IEnumerator StartMovingApples()
    {
        // Starts one apple every intervalBetweenMovingApples seconds: with 2, apple 0 starts at
        // once, apple 1 after 2 s and apple 2 after 4 s.
        for (int i = 0; i < movingApples.Length; i++)
        {
            // An apple spiked before its turn is already destroyed and is skipped.
            if (movingApples[i] != null)
                MoveAnApple(movingApples[i].transform, i);
            yield return new WaitForSeconds(intervalBetweenMovingApples);
        }
    }

    private void MoveAnApple(Transform appleTransform, int appleIndex)
    {
        // Moves right by movingApplesMoveDistance over movingApplesSpeed seconds (20 units in 10 s
        // is 2 units a second), then snaps back and calls itself, looping until the tween is
        // killed.
        appleTransform.DOMoveX(appleTransform.position.x + movingApplesMoveDistance, movingApplesSpeed, false)
                     .SetEase(Ease.Linear).OnComplete(() =>
                      {
                          appleTransform.position = movingApplesInitialPositions[appleIndex];
                          MoveAnApple(appleTransform, appleIndex);
                      });
    }
}
