/*
 * Runs a catch game: bubbles appear at random spawn points and tween to a fixed height, where they
 * pop, while a click or Space starts a blow that lifts the kite by raising a buoyancy surface.
 * Start registers the sounds, begins repeated spawning and hooks the kite's trigger to
 * kiteHitBubble. Hits count only while isShooting, which doBlow holds true for one blow cycle. A
 * bubble showing child 0 scores, and any other child costs a life. Reaching toCollect or running
 * out of lives stops spawning, tweens and coroutines, freezes the kite and calls die.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Interface;
using EduUtils.Characters;
using EduUtils.Sound;

public class BlowMyKiteGame : MainGameScript
{
    /// <summary>
    /// Number of good hits needed to win; collected is compared with it after each good hit.
    /// </summary>
    public int toCollect = 10;
    public float spawnInterval = 4;
    public float fallTime = 5;
    /// <summary>
    /// World Y that each spawned bubble tweens to over fallTime before it pops on its own.
    /// </summary>
    public float bubbleDissapearYCoord = 1.83F;

    public LifeHUD lifeHUD;

    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;

    public ParticleSystemCleaner popEffectPrefab;
    public ParticleSystem blowerEffect;
    public Transform[] spawnGridPoints;
    public ArrowKeyMover blower;
    public ObjectSequence bubblePrefab;
    public BuoyancyEffector2D kiteWindZone;
    public GameObject kite;

    [ReadOnly] public int collected;
    /// <summary>
    /// True from the start of doBlow until its last wait ends; only then do kite hits count, and no
    /// new blow can start meanwhile.
    /// </summary>
    [ReadOnly] public bool isShooting;

    Randomizer spawnGridPointRandom;
    Randomizer badLetterRandom;

    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;
    SoundClip clickFXClip;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        spawnGridPointRandom = Randomizer.CreateRandomizer<EduUtils.GameUtil.RandomizerRules.SemiRandom>(spawnGridPoints, false);

        // The first spawn comes 2 seconds after Start, then one every spawnInterval seconds; the
        // interval is read once here, so later changes to the field have no effect.
        InvokeRepeating("doSpawn", 2, spawnInterval);


        // The range given starts at 1, past child 0, which kiteHitBubble counts as the good
        // bubble; doSpawn uses this randomizer only for its bad half of spawns.
        badLetterRandom = Randomizer.CreateRandomizer<EduUtils.GameUtil.RandomizerRules.SemiRandom>(1, bubblePrefab.children.Length - 1, false);

        // The kite gets a trigger listener at runtime, so every collider entering its trigger
        // reaches kiteHitBubble.
        kite.AddComponent<ColliderEventSystem>().TriggerEntered += kiteHitBubble;

    }


    void kiteHitBubble(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Touches outside a blow are ignored, and the bubble stays in play.
        if (isShooting)
        {
            Instantiate(popEffectPrefab, other.transform.position, Quaternion.identity);
            if (other.gameObject.GetComponent<ObjectSequence>().CurrentChildIndex == 0)
            {
                sManager.Play(goodFXClip);
                collected++;
                if (collected >= toCollect)
                {
                    // Stops doBlow and cancels doSpawn, then kills every tween without completing
                    // it, so bubbles still moving never reach doneBubble; the return skips the
                    // Destroy below.
                    StopAllCoroutines();
                    CancelInvoke();
                    blower.canMove = true;
                    kite.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
                    DOTween.KillAll(false);
                    // END GAME GOOD
					Debug.Log("end game good!");
                    die(1);
                    return;
                }
            }
            else
            {
                Debug.Log("Bad hit!");
                sManager.Play(badFXClip);
                // decreaseLifes reports the lives left, and the game ends when that reaches 0.
                if (lifeHUD.decreaseLifes() == 0)
                {
                    StopAllCoroutines();
                    CancelInvoke();
                    blower.canMove = true;
                    kite.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
                    DOTween.KillAll(false);
                    // END GAME BAD
					Debug.Log("END GAME BAD");
                    die(0);
                    return;
                }
            }

            Destroy(other.gameObject);
        }
    }


    void doSpawn()
    {
        ObjectSequence temp = Instantiate(bubblePrefab, spawnGridPoints[spawnGridPointRandom.getRandom()].transform.position, Quaternion.identity);
        // Unity's integer Range excludes the maximum, so this draws 1 to 99, and 50 of those 99
        // values make a good bubble.
        if (UnityEngine.Random.Range(1, 100) <= 50)
        {
            temp.setCurrentChildIndex(0);
        }
        else
        {
            temp.setCurrentChildIndex(badLetterRandom.getRandom());
        }

        // Linear move to the disappear height; when it completes, doneBubble plays the pop effect
        // and destroys the bubble.
        temp.transform.DOMoveY(bubbleDissapearYCoord, fallTime).SetEase(Ease.Linear).OnComplete(() => doneBubble(temp));
    }

    void doneBubble(ObjectSequence bubble)
    {
        Instantiate(popEffectPrefab, bubble.transform.position, Quaternion.identity);
        Destroy(bubble.gameObject);
    }


    void Update()
    {
        if (!isShooting)
        {
            // A new blow can start only after the previous one has fully ended.
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0))
            {
                sManager.Play(clickFXClip);
                StartCoroutine(doBlow());
            }
        }
    }




    /// <summary>
    /// One blow lasts 7.5 seconds: the blower emits at 100 per second while the wind surface rises
    /// to 4 over 1 second and holds until 3 seconds in. Emission then drops to 30, the surface
    /// falls to -3 over 1 second, and 4.5 seconds later isShooting is cleared.
    /// </summary>
    IEnumerator doBlow()
    {
        var emittor = blowerEffect.emission;
        emittor.rateOverTime = 100;

        isShooting = true;

        // Raising the effector's surface level above the kite makes buoyancy push it up; the later
        // tween to -3 lowers the surface so the kite drops.
        DOTween.To(getWindZoneLevel, setWindZoneLevel, 4, 1).SetEase(Ease.Linear);

        yield return new WaitForSeconds(3);

        emittor.rateOverTime = 30;

        DOTween.To(getWindZoneLevel, setWindZoneLevel, -3, 1).SetEase(Ease.Linear);

        yield return new WaitForSeconds(4.5F);

        isShooting = false;
    }




    /// <summary>
    /// The setter and getter let DOTween.To tween the effector's surfaceLevel.
    /// </summary>
    void setWindZoneLevel(float value)
    {
        kiteWindZone.surfaceLevel = value;
    }

    float getWindZoneLevel()
    {
        return kiteWindZone.surfaceLevel;
    }
}
