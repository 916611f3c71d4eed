/*
 * Runs a catching round: circles spawn at random spawn points on a fixed interval and fall, and
 * the letter's trigger judges each one it touches. A caught circle whose shown child is named
 * "good" scores and opens the mouth; otherwise a life is lost and the mouth shows the bad frame,
 * with zero lives ending the game. Every catch, good or bad, counts toward toAsk, and reaching it
 * wins; CancelInvoke stops spawning at either end.
 */
using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using DG.Tweening;
using EduUtils.GameUtil;
using UnityEngine;
using System.Collections;

public class CatchCircles : MainGameScript
{
    [Header ("GameObjects")] 
    public LifeHUD lifeHUD;

    public float circleSpawnTime = 3;
    public float circleMoveSpeed = 3;
    public float outOfScreenY = -10;
    
    [Header ("Effects")] 
    public AudioClip goodFX;
    public AudioClip badFX;
    public ParticleSystemCleaner goodEffectPrefab;
    [Header ("GameObjects")] 
    public GameObject circlePrefab;
    public GameObject letter;
    public ObjectSequence letterMouth;
    public Transform[] spawnPositions;
    public float mouthWaitTime = 1;
    
    
    public bool canClick;

    public int toAsk = 10;

    private Randomizer rndCircleImage;
    private Randomizer rndSpawnPosition;
    private int asked;                      //cite cercuri deja a prins

    
    private SoundManager sManager;
    private SoundClip goodFXClip, badFXClip;
    
    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        
        letter.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += LetterTriggerEntered;

        rndCircleImage = new Randomizer(0, 28, false);
        rndSpawnPosition = new Randomizer(spawnPositions, false);

        putQ();
    }

    private void LetterTriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Only colliders whose name contains "animale" are judged.
        if (!other.name.Contains("animale"))
            return;

        // Counted before the outcome, so bad catches also bring the round closer to its end.
        asked++;
        // Stops the fall tween so its OnComplete Destroy does not run for an object destroyed
        // here.
        DOTween.Kill(other.transform);
        if (other.gameObject.GetComponent<ObjectSequence>().CurrentChild.name.Contains("good"))
        {
            Debug.Log("GOOD ANIMAL CATCHED");
            sManager.Play(goodFXClip);
            Instantiate(goodEffectPrefab, other.transform.position, Quaternion.identity);
            // Mouth frame 1 is for a good catch and 2 for a bad one; ResetMouth returns it to 0
            // after mouthWaitTime seconds.
            letterMouth.setCurrentChildIndex(1);
        }
        else
        {
            Debug.Log("BAD ANIMAL CATCHED");
            sManager.Play(badFXClip);
            if (lifeHUD.decreaseLifes() == 0)
            {
                // Stops SpawnCircle before die(0); the return skips the win check below.
                CancelInvoke();
                canClick = false;
                Debug.Log("END GAME BAD");
                die(0);
                return;
            }
            else
            {
                letterMouth.setCurrentChildIndex(2);
            }
        }
        
        

        Destroy(other.gameObject);
        StartCoroutine(ResetMouth());
        if (asked >= toAsk)
        {
            CancelInvoke();
            canClick = false;
            Debug.Log("END GAME GOOD");
            die(1);
        }
    }

    IEnumerator ResetMouth()
    {
        yield return new WaitForSeconds(mouthWaitTime);
        letterMouth.setCurrentChildIndex(0);
    }

    //punere intrebare gen
    private void putQ()
    {
        //spawn circles
        InvokeRepeating("SpawnCircle", 0f, circleSpawnTime);

        canClick = true;
    }

    private void SpawnCircle()
    {
        if (!rndSpawnPosition.randomRule.hasNumbersLeft())
            rndSpawnPosition.randomRule.Reset();
        GameObject circle = Instantiate(circlePrefab,
                                        spawnPositions[rndSpawnPosition.getRandom(false)].position,
                                        Quaternion.identity);
        // circleMoveSpeed is the tween duration: every circle takes that many seconds to reach
        // outOfScreenY, whatever its start height.
        circle.transform.DOMoveY(outOfScreenY, circleMoveSpeed).SetEase(Ease.Linear).OnComplete(() =>
        {
            Destroy(circle);
        });
        
        if (!rndCircleImage.randomRule.hasNumbersLeft())
            rndCircleImage.randomRule.Reset();
        // Chooses which of child images 0 to 28 the circle shows.
        circle.GetComponent<ObjectSequence>().setCurrentChildIndex(rndCircleImage.getRandom(false));
    }
}
