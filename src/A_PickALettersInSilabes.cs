/*
 * Runs a word quiz: a random picture and its word slide down, the word's audio plays, and the
 * player clicks the circles marked good in that word until all are found, for toAsk words. Start
 * registers sounds, hooks the re-listen button and builds the word randomizer, then plays the
 * instruction clip and calls putQ; clicks stay off until StartGame runs 11 seconds later.
 * CircleClicked counts good hits against nrOfLetterA, and on the last one a particle effect plays.
 * When it finishes, GoodEffectDone restores the frames' start positions and putQ loads the next
 * word. canClick, currentWordIndex and reListenSound are shared by all the handlers.
 */
using UnityEngine;
using EduUtils.Interface;
using EduUtils.Visual;
using System.Collections.Generic;
using EduUtils.Sound;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;

public class A_PickALettersInSilabes : MainGameScript {

    [Header ("Effects")] 
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip cerintaFX;
    public AudioClip[] speechFX;
    public ParticleSystemCleaner goodEffectPrefab;
    [Header ("GameObjects")] 
    public Sprite blueCircleSprite;
    public ObjectSequence picture;
    public ObjectSequence word;
    public float timeCalcSpeed = .1f;
    public int toAsk = 5;                                           
    /// <summary>
    /// Indexed by the same child index as picture and word, so wordCircles[currentWordIndex] holds
    /// the circles of the word on screen.
    /// </summary>
    public MultiDimensionalGameObjectArray[] wordCircles;       //array de array de circumferences in cuvant. 
    public GameObject reListenButton;
    public bool canClick;
    public float pictureYCoordToMove = .97f;
    public float wordYCoordToMove;
    private Randomizer rndWord;
    private int currentWordIndex;
    /// <summary>
    /// Incremented at the start of putQ, so it counts the word now shown: with toAsk 5 the game
    /// ends when the fifth word is finished.
    /// </summary>
    private int asked;                           //Intrebari puse
    /// <summary>
    /// Wrong circles clicked for the current word; a circle in this list ignores further clicks
    /// until putQ makes a new list.
    /// </summary>
    private List<GameObject> alreadyClicked;
    private int nrOfLetterA;
    private int letterAFoundCount;
    private TimeCalculator timeCalc;
    private Vector3 pictureInitialPosition;
    private Vector3 wordInitialPosition;
    
    private SoundManager sManager;
    private SoundClip goodFXClip, badFXClip, cerintaFXClip;
    private SoundClip[] speechFXClip;
    private AudibleSound reListenSound;
    
    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        cerintaFXClip = sManager.addSound(cerintaFX, "SFX");
        speechFXClip = new SoundClip[speechFX.Length];
        for (int i = 0; i < speechFX.Length; i++)
        {
            speechFXClip[i] = sManager.addSound(speechFX[i], "VOICE");
        }
        
        reListenButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += ReListenButtonClicked;

        //Intreaba random cate o imagine cu cuvant
        rndWord = new Randomizer(word.children, false);
        timeCalc = new TimeCalculator(1, timeCalcSpeed);
        // Saved before any tween so GoodEffectDone can put both frames back before they slide down
        // again.
        pictureInitialPosition = picture.transform.position;
        wordInitialPosition = word.transform.position;

        PlayCerintaSound();
        putQ();
    }

    private void ReListenButtonClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick)
        {
            // Replays the last started clip if it has stopped and ignores the click while it still
            // plays; a clip is started fresh only when none has been started yet.
            if (reListenSound != null) 
            {
                if (!reListenSound.isPlaying)
                    reListenSound.Play();
            } 
            else
            {
                reListenSound = sManager.Play(speechFXClip[currentWordIndex]);
            }
        }
    }

    private void putQ()
    {
        asked++;
        letterAFoundCount = 0;
        alreadyClicked = new List<GameObject>();

        // Resets the rule when hasNumbersLeft reports none, so getRandom is not called on an
        // exhausted rule.
        if (!rndWord.randomRule.hasNumbersLeft())
            rndWord.randomRule.Reset();
        currentWordIndex = rndWord.getRandom(false);
        picture.setCurrentChildIndex(currentWordIndex);
        word.setCurrentChildIndex(currentWordIndex);
        // Counts uppercase 'A' in the word object's name: "MAMA" splits into "M", "M", "" so the
        // count is 3 - 1 = 2, and two good clicks finish the word.
        nrOfLetterA = word.CurrentChild.name.Split('A').Length - 1;
        for (int i = 0; i < wordCircles[currentWordIndex].Length; i++)
        {
            wordCircles[currentWordIndex][i].GetOrAddComponent<MouseEventSystem>().MouseEvent += CircleClicked;
        }
        // On the first word canClick is still false, so its audio waits for StartGame; later words
        // play as soon as they are loaded.
        if (canClick)
            reListenSound = sManager.Play(speechFXClip[currentWordIndex]);
        MoveFramesDown();
    }

    private void MoveFramesDown()
    {
        // Each duration comes from timeCalc for the distance from the current position to the
        // target height; the tweens change only Y.
        float t = timeCalc.calcTime(picture.transform.position,
                                    new Vector3(picture.transform.position.x, pictureYCoordToMove, 0));
        picture.transform.DOMoveY(pictureYCoordToMove, t, false).SetEase(Ease.Linear);

        t = timeCalc.calcTime(word.transform.position, new Vector3(word.transform.position.x, wordYCoordToMove, 0));
        word.transform.DOMoveY(wordYCoordToMove, t, false).SetEase(Ease.Linear);
    }

    private void PlayCerintaSound()
    {
        sManager.Play(cerintaFXClip);
        // StartGame is invoked by name after a fixed 11 seconds; it enables clicks and plays the
        // first word's audio.
        Invoke("StartGame", 11f);
    }

    private void StartGame()
    {
        reListenSound = sManager.Play(speechFXClip[currentWordIndex]);
        canClick = true;
    }

    private void CircleClicked(GameObject target, MouseEventType type)
    {
        // Reacts to DOWN events only, while input is enabled, and never to a circle already marked
        // wrong for this word.
        if (type == MouseEventType.DOWN && canClick && !alreadyClicked.Contains(target))
        {
            if (target.GetComponent<CircleController>().isGood)
            {
                // Unsubscribing keeps a good circle from being counted twice.
                target.GetComponent<MouseEventSystem>().MouseEvent -= CircleClicked;
                Debug.Log("GOOD CLICK");
                sManager.Play(goodFXClip);
                target.GetComponent<SpriteRenderer>().sprite = blueCircleSprite;
                letterAFoundCount++;
                if (letterAFoundCount >= nrOfLetterA)
                {
                    // Blocks clicks between the last find and GoodEffectDone, which turns them
                    // back on.
                    canClick = false;
                    if (asked >= toAsk)
                    {
                        Debug.Log("END GAME GOOD");
                        // On the last word no effect is spawned, so GoodEffectDone does not run
                        // and putQ is not called again.
                        die(1);
                    }
                    else
                    {
                        ParticleSystemCleaner obj = Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity);
                        obj.ParticleSystemDone += GoodEffectDone;
                    }
                }
                else
                    Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity);
            }
            else
            {
                Debug.Log("BAD CLICK");
                sManager.Play(badFXClip);
                alreadyClicked.Add(target);
            }
        }
    }

    private void GoodEffectDone(ParticleSystemEvent target)
    {
        Debug.Log("FOUND ALL A LETTERS, LOAD ANOTHER WORD");
        // Positions are snapped back before putQ, so MoveFramesDown tweens from the start
        // positions again.
        picture.transform.position = pictureInitialPosition;
        word.transform.position = wordInitialPosition;
        canClick = true;
        putQ();
    }
}
