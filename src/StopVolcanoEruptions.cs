/*
 * Plays a set number of rounds in which the player must click the one image holding a child from
 * the good range before a countdown runs out. putQ resets the eagle, rock, smokes and eruptions,
 * fills the images and raises them, and StartGame then opens clicks and the countdown. A right
 * click runs AnimateEagle, which drops the rock on that volcano and hides its smoke before asking
 * the next round. A wrong click costs a life, and a timeout runs EruptVolcanoes and asks again 5
 * seconds later. The game ends with die(1) after the last round or with die(0) when the lives run
 * out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Events;
using EduUtils.Sound;

using DG.Tweening;
public class StopVolcanoEruptions : MainGameScript
{
    public LifeHUD lifeHUD;
    /// <summary>
    /// putQ checks asked before adding to it, so with 6 the seventh call ends the game after six
    /// rounds.
    /// </summary>
    public int toAsk = 6;
    public float imagesYCoord = -3.753f;
    public float imagesMoveSpeed = 0.5f;
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip flyFX;
    public ParticleSystemCleaner goodEffectPrefab;
    public float eagleFlyPosX = -11;
    public float eruptionTime = 6;
    /// <summary>
    /// volcanoSmokes and volcanoEruptions are indexed in step with volcanoImages: a picked image's
    /// index also selects the smoke to hide and the eruption to show.
    /// </summary>
    public GameObject[] volcanoSmokes;
    public GameObject[] volcanoEruptions;
    public ObjectSequence[] volcanoImages;
    public Transform eagleTransform;
    public Transform eagleRock;
    public Transform volcanoTopPosition;
    public bool canClick = false;
    public float timeCalcSpeed = 0.1f;

    private Randomizer rndGoodImage;
    private Randomizer rndBadImage;
    private Randomizer rndImage;
    private int asked = 0;
    /// <summary>
    /// Wrong images clicked this round; repeat clicks on them are ignored, so each wrong image
    /// costs at most one life per round.
    /// </summary>
    private List<ObjectSequence> alreadyClicked;
    private Vector3 eagleInitialPosition,eagleRockInitialPosition;
    private float[] imagesInitialYPositions;
    private TimeCalculator timeCalc;
    private int goodImageIndex = 0;
    private bool isCounting;
    private float eruptionTimeCounter;

    private SoundManager sManager;
    private SoundClip goodFXClip,badFXClip, flyFXClip;

    private AudibleSound flySound;
    // Start is called before the first frame update
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        goodFXClip = sManager.addSound(goodFX,"SFX");
        badFXClip = sManager.addSound(badFX,"SFX");

        // The randomizers below keep good and bad children in separate ranges, bounded by 0 and 12
        // and by 13 and the last child index of the first image, so the good image and the wrong
        // ones never share a child index.
        flyFXClip = sManager.addSound(flyFX,"SFX");
        //Calculate the time it takes for the eagle to fly between a volcano image and the flyPos
        timeCalc = new TimeCalculator(1,timeCalcSpeed);
        //random object for getting good image randomly
        rndGoodImage = new Randomizer(0,12,false);
        //random object for getting bad image random
        rndBadImage = new Randomizer(13,volcanoImages[0].children.Length - 1,false);
        //random object for getting the image that will have a different image inside compared to the others
        rndImage = new Randomizer(volcanoImages, false);
        //save the position of the eagle when game started to be able to restart
        eagleInitialPosition = eagleTransform.position;
        //same for the rock
        eagleRockInitialPosition = eagleRock.localPosition;
        //save the initial y positions of the images chosen to hold our q's
        imagesInitialYPositions = new float[volcanoImages.Length];
        for (int i = 0; i < imagesInitialYPositions.Length; i++)
            imagesInitialYPositions[i] = volcanoImages[i].transform.position.y;
        //add the event
        foreach (ObjectSequence image in volcanoImages)
            image.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += ImageClicked;
        //ask the first question
        putQ();
    }

    /// <summary>
    /// Only mouse-down counts, and only while canClick is set, which holds from StartGame until a
    /// right click, a timeout or the last life.
    /// </summary>
    void ImageClicked(ObjectSequence target, MouseEventType type)
    {
        // capture mousedown event
        if(type == MouseEventType.DOWN)
        {
            if(canClick)
            {
                if(!alreadyClicked.Contains(target))
                {
                    int index = Array.IndexOf(volcanoImages,target);
                    if(index == goodImageIndex)
                    {
                        // A right click stops the countdown and further clicks, lowers every other
                        // image and leaves this one up until the eagle is done.
                        canClick = false;
                        isCounting = false;
                        Debug.Log("GOOD CLICK");
                        sManager.Play(goodFXClip);
                        Instantiate(goodEffectPrefab,target.transform.position,Quaternion.identity);
                        for (int i = 0; i < volcanoImages.Length; i++)
                        {
                            if (i != index)
                                volcanoImages[i].transform.DOMoveY(imagesInitialYPositions[i], imagesMoveSpeed).SetEase(Ease.Linear);
                        }

                        StartCoroutine(AnimateEagle(index));
                    }
                    else
                    {
                        Debug.Log("BAD CLICK");
                        sManager.Play(badFXClip);
                        // decreaseLifes returning 0 ends the game; otherwise the image is
                        // remembered, so clicking it again changes nothing.
                        if (lifeHUD.decreaseLifes() == 0)
                        {
                            // Stops any eagle animation still running in this component.
                            StopAllCoroutines();
                            canClick = false;
                            isCounting = false;
                            Debug.Log("END GAME BAD");
                            die(0);
                        }
                        else
                        {
                            alreadyClicked.Add(target);
                        }
                    }
                }
            }
        }
    }

    

    IEnumerator AnimateEagle(int targetIndex)
    {
        // The fly sound is created on first use and replayed after that.
        if(flySound == null)
            flySound = sManager.Play(flyFXClip);
        else
            flySound.Play();
        // Each duration from timeCalc is used for both the tween and the wait, so the next step
        // starts as the tween ends; the eagle stops 0.6 units left of the image's x.
        float t1 = timeCalc.calcTime(eagleTransform.position, new Vector3(volcanoImages[targetIndex].transform.position.x-0.6f, eagleTransform.position.y, 0));
        eagleTransform.DOMoveX(volcanoImages[targetIndex].transform.position.x - 0.6f, t1).SetEase(Ease.Linear);
        yield return new WaitForSeconds(t1);
        // Unparenting leaves the rock falling on its own while the eagle flies on; putQ parents it
        // back and restores its local position.
        eagleRock.parent = null;
        float t2 = timeCalc.calcTime(eagleRock.position, new Vector3(eagleRock.position.x, volcanoTopPosition.position.y, 0));
        // The rock falls in twice the computed time, and its landing hides that volcano's smoke.
        eagleRock.DOMoveY(volcanoTopPosition.position.y,t2*2).SetEase(Ease.Linear).OnComplete(()=>{
            volcanoSmokes[targetIndex].SetActive(false);
        });
        
        // Measured from above the image, where the eagle is after the first wait, to eagleFlyPosX.
        float t3 = timeCalc.calcTime(new Vector3(volcanoImages[targetIndex].transform.position.x, eagleTransform.position.y, 0),
                        new Vector3(eagleFlyPosX, eagleTransform.position.y, 0));
        eagleTransform.DOMoveX(eagleFlyPosX,t3).SetEase(Ease.Linear);
        // The extra 0.01 seconds lets the tween finish before the sound stops; the image is then
        // lowered and the next round asked.
        yield return new WaitForSeconds(t3 + 0.01f);
        flySound.Stop();
        volcanoImages[targetIndex].transform.DOMoveY(imagesInitialYPositions[targetIndex], imagesMoveSpeed).SetEase(Ease.Linear);
        yield return new WaitForSeconds(imagesMoveSpeed + 0.01f);
        putQ();
    }

    void putQ()
    {
        if (asked >= toAsk)
        {
            Debug.Log("END GAME GOOD");
            die(1);
        }
        else
        {
            asked++;
            alreadyClicked = new List<ObjectSequence>();
            //restart the eagle
            eagleTransform.position = eagleInitialPosition;
            // A rock still falling from the last round is stopped, so it hides no smoke of this one.
            eagleRock.DOKill();
            eagleRock.parent = eagleTransform;
            eagleRock.localPosition = eagleRockInitialPosition;
            //set all smokes to active if not already and deactivates eruptions if are already
            foreach (GameObject smoke in volcanoSmokes)
            {
                //eruption was earlier because the player lost
                if (!smoke.activeSelf)
                    smoke.SetActive(true);
            }
            foreach (GameObject eruption in volcanoEruptions)
            {
                //eruption was earlier because the player lost
                if (eruption.activeSelf)
                    eruption.SetActive(false);
            }

            //get goodImageIndex
            if (!rndImage.randomRule.hasNumbersLeft())
                rndImage.randomRule.Reset();
            goodImageIndex = rndImage.getRandom(false);
            Debug.Log("goodImageIndex: " + goodImageIndex);
            //set correct child in goodImage
            if (!rndGoodImage.randomRule.hasNumbersLeft())
                rndGoodImage.randomRule.Reset();
            volcanoImages[goodImageIndex].setCurrentChildIndex(rndGoodImage.getRandom(false));
            for (int i = 0; i < volcanoImages.Length; i++)
            {
                if (i != goodImageIndex)
                {
                    if (!rndBadImage.randomRule.hasNumbersLeft())
                        rndBadImage.randomRule.Reset();
                    volcanoImages[i].setCurrentChildIndex(rndBadImage.getRandom(false));
                }
            }
            //little by little raise the volcano images
            foreach (ObjectSequence image in volcanoImages)
            {
                image.transform.DOMoveY(imagesYCoord, imagesMoveSpeed).SetEase(Ease.Linear);
            }

            // Clicks and the countdown open after imagesMoveSpeed, the length of the rise.
            Invoke("StartGame", imagesMoveSpeed);
        }
    }

    void StartGame()
    {
        eruptionTimeCounter = eruptionTime;
        isCounting = true;
        canClick = true;
    }

    void Update()
    {
        if (!isCounting)
            return;

        // E.g. with eruptionTime 6, this fires after about six seconds of frames, unless a right
        // click or a lost game clears isCounting first.
        eruptionTimeCounter -= Time.deltaTime;
        if (eruptionTimeCounter <= 0)
        {
            isCounting = false;
            canClick = false;
            Debug.Log("TIME UP, START ERUPTING VOLCANOES");
            EruptVolcanoes();
        }
    }

    /// <summary>
    /// Every smoke is hidden and only the good image's volcano erupts; putQ, called 5 seconds
    /// later, restores the smokes and hides the eruption.
    /// </summary>
    void EruptVolcanoes()
    {
        //set all smokes to inactive
        foreach (GameObject smoke in volcanoSmokes)
        {
            if (smoke.activeSelf)
                smoke.SetActive(false);
        }
        //set eruption for good volcano
        if (!volcanoEruptions[goodImageIndex].activeSelf)
            volcanoEruptions[goodImageIndex].SetActive(true);
        //put boxes back
        for (int i = 0; i < volcanoImages.Length; i++)
        {
            
            volcanoImages[i].transform.DOMoveY(imagesInitialYPositions[i], imagesMoveSpeed).SetEase(Ease.Linear);
        }
        Invoke("putQ",5);
    }
}
