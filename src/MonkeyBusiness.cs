/*
 * Runs rounds in which one monkey picture shows a good picture and the others show distinct bad
 * ones, and the player hits them with balls thrown through TrajectorySimulator. putQ picks the
 * pictures and slides every monkey in, and StartGame opens throwing once that slide ends. A ball
 * hitting a good picture sends the other monkeys back and plays an effect whose end calls
 * EffectDone, which either wins after toAsk rounds or starts the next round. A bad hit costs a
 * life and allows another throw, or ends the game when no lives remain.
 */
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MonkeyBusiness : MainGameScript
{
    public LifeHUD    lifeHUD;
    public AudioClip  goodFX;
    public AudioClip  badFX;
    public AudioClip  clickFX;

    public ParticleSystemCleaner    poofEffectPrefab;
    public ParticleSystemCleaner    goodEffectPrefab;
    public TrajectorySimulator      trajectorySimulator;

    public int          toAsk = 5;
    //monkeys
    public ObjectSequence[] monkeyPictures;
    public float            monkeyInScreenX     = 5f;
    public float            monkeyMoveSpeed     = 0.5f;

    //children
    public ObjectSequence   obstacle;

    public bool        canClick = false;
    //randomizers
    Randomizer rndMonkey;
    Randomizer rndGoodMonkeyPicture;
    Randomizer rndBadMonkeyPicture;
    Randomizer rndObstacle;

    int currentGoodMonkey;
    int asked = 0;

    /// <summary>
    /// Start-up x of each monkey, used to return them between rounds.
    /// </summary>
    float[] monkeyInitialXPositions;

    [HideInInspector]
    public SoundManager sManager;

    SoundClip goodFXClip;
    SoundClip badFXClip;
    [HideInInspector]
    public SoundClip clickFXClip;

    private void Start()
    {
        SoundManager.reset();

        sManager = SoundManager.getInstance();

        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");
        monkeyInitialXPositions = new float[monkeyPictures.Length];
        for (int x = 0; x < monkeyPictures.Length; x++)
        {
            // Every monkey reports ball contacts to the same handler.
            monkeyPictures[x].gameObject.GetOrAddComponent<ColliderEventSystem>().ColliderEntered += MonkeyPictureColliderEntered;
            monkeyInitialXPositions[x] = monkeyPictures[x].transform.position.x;
        }

        rndMonkey               = new Randomizer(monkeyPictures, false);
        // Good pictures are drawn from the range starting at 0, and bad ones from 11 up to the
        // last child index of the first monkey, so all monkeys need the same child layout.
        rndGoodMonkeyPicture    = new Randomizer(0, 10, false);
        rndBadMonkeyPicture     = new Randomizer(11, monkeyPictures[0].children.Length - 1, false);
        rndObstacle             = new Randomizer(obstacle.children, false);
        putQ();
    }

    private void MonkeyPictureColliderEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Contacts from anything but a ball are ignored.
        if (!other.name.Contains("Balls"))
        {
            return;
        }

        canClick = false;

        // The ball is destroyed on either outcome; TrajectorySimulator builds a new one once
        // throwing is allowed again.
        Destroy(other.gameObject);
        // The outcome is read from the name of the shown child, not from currentGoodMonkey.
        if (eventTarget.gameObject.GetComponent<ObjectSequence>().CurrentChild.name.Contains("good"))
        {
            Debug.Log("GOOD HIT");

            sManager.Play(goodFXClip);

            //make all monkeys go back
            for (int x = 0; x < monkeyPictures.Length; x++)
            {
                if (eventTarget.gameObject != monkeyPictures[x].gameObject)
                {
                    monkeyPictures[x].transform.DOMoveX(monkeyInitialXPositions[x], monkeyMoveSpeed).SetEase(Ease.Linear);
                }
            }

            // The next round starts only when this effect reports that it is done.
            Instantiate(goodEffectPrefab, other.transform.position, Quaternion.identity).ParticleSystemDone += EffectDone;

        }
        else
        {
            Debug.Log("BAD HIT");
            sManager.Play(badFXClip);

            if (lifeHUD.decreaseLifes() == 0)
            {
                canClick = false;
                Debug.Log("END GAME BAD");
                die(0);
                return;
            }
            else
            {
                Instantiate(poofEffectPrefab, other.transform.position, Quaternion.identity);
                // Clearing the flag lets TrajectorySimulator replace the destroyed ball and take
                // another throw; after a good hit it stays set until StartGame.
                trajectorySimulator.isBallThrown = false;
            }
        }

    }
    void EffectDone(ParticleSystemEvent target)
    {
        // asked is counted when a round starts, so with toAsk 5 the good hit in the fifth round
        // ends the game.
        if (asked >= toAsk)
        {
            Debug.Log("END GAME GOOD");
            die(1);
            return;
        }

        for (int x = 0; x < monkeyPictures.Length; x++)
        {
            // The good monkey was not sent back on the hit, so it is placed at its start here
            // before putQ.
            if (monkeyPictures[x].transform.position.x != monkeyInitialXPositions[x])
            {
                monkeyPictures[x].transform.position = new Vector3(monkeyInitialXPositions[x], monkeyPictures[x].transform.position.y, 0);
            }
        }
        putQ();
    }
    private void putQ()
    {
        asked++;

        // Each randomizer is reset once it runs out, so draws continue past a full cycle.
        if (!rndObstacle.randomRule.hasNumbersLeft()) { rndObstacle.randomRule.Reset(); }
        obstacle.setCurrentChildIndex(rndObstacle.getRandom());

        //some random monkey
        if (!rndMonkey.randomRule.hasNumbersLeft()) { rndMonkey.randomRule.Reset(); }
        currentGoodMonkey = rndMonkey.getRandom();
        Debug.Log("currentGoodMonkey: " + currentGoodMonkey.ToString());

        //set the good monkey image
        if (!rndGoodMonkeyPicture.randomRule.hasNumbersLeft()) { rndGoodMonkeyPicture.randomRule.Reset(); }
        monkeyPictures[currentGoodMonkey].setCurrentChildIndex(rndGoodMonkeyPicture.getRandom());
        monkeyPictures[currentGoodMonkey].transform.DOMoveX(monkeyInScreenX, monkeyMoveSpeed).SetEase(Ease.Linear);
        //set the bad monkeys

        List<int> picturesTook = new List<int>();
        for (int x = 0; x < monkeyPictures.Length; x++)
        {
            if (x == currentGoodMonkey)
            {
                continue;
            }

            int pic;
            // Redraws until this round's bad pictures all differ, which needs the bad range to
            // hold at least one picture fewer than there are monkeys.
            do
            {
                if (!rndBadMonkeyPicture.randomRule.hasNumbersLeft()) { rndBadMonkeyPicture.randomRule.Reset(); }
                pic = rndBadMonkeyPicture.getRandom();
            } while (picturesTook.Contains(pic));
            picturesTook.Add(pic);

            monkeyPictures[x].setCurrentChildIndex(pic);

            //show the q.
            monkeyPictures[x].transform.DOMoveX(monkeyInScreenX, monkeyMoveSpeed).SetEase(Ease.Linear);

        }
        // monkeyMoveSpeed is used as the slide duration, so throwing opens as the monkeys arrive.
        Invoke("StartGame", monkeyMoveSpeed);
    }
    private void StartGame()
    {
        canClick = true;
        trajectorySimulator.canControll = true;
        trajectorySimulator.isBallThrown = false;
    }

}
