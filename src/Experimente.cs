/*
 * Runs a picking game in rounds. For each question, the frames scale in, one is chosen at random
 * as the correct frame, and the player clicks frames until hitting it. putQ points every frame at
 * the current question, draws the good frame, and fills each frame: the good frame shows a random
 * option from set 0, and the others show distinct random options from set 1. A wrong click plays a
 * sound, shows a mouth pose for a second and blocks that frame. A correct click shrinks the other
 * frames and spawns a particle effect; when the effect finishes, the game moves to the next
 * question or tells the chapter to process its action. canClick gates input during transitions.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Experimente : MonoBehaviour
{
    public AudioClip goodFX;

    public AudioClip badFX;

    public AudioClip[] cerintaFX;

    public AudioClip[] speechFX;

    public ParticleSystemCleaner goodEffectPrefab;

    public GameObject reListenButton;

    public ObjectSequence[] frames;

    // 0-1-2 indexes in order. array consists of 3 arrays of frames
    public MultiDimensionalSpriteArray[] questions;

    /// <summary>
    /// Child index 0 is the idle pose, 1 is shown on a good click and 2 on a bad click.
    /// </summary>
    public ObjectSequence letterMouth;

    public bool canClick;
    #region private properties
    Randomizer rndFrame;
    /// <summary>
    /// toAsk is the number of questions. asked counts correct answers and also serves as the
    /// current question index.
    /// </summary>
    int toAsk, asked;
    /// <summary>
    /// Wrong frames already clicked in the current question; putQ replaces the list each round.
    /// </summary>
    List<GameObject> alreadyClicked;
    int currentGoodQuestionIndex;
    int goodFrameIndex;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip[] cerintaFXClip;
    private SoundClip[] speechFXClip;

    private AudibleSound reListenSound = null;
    private AudibleSound speechSound = null;
    #endregion
    // Use this for initialization
    void Start()
    {
        // The shared sound manager is reset before this scene registers its own clips.
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, Sounds.SFX);
        badFXClip = sManager.addSound(badFX, Sounds.SFX);

        cerintaFXClip = new SoundClip[cerintaFX.Length];

        for (int i = 0; i < cerintaFX.Length; i++)
        {
            cerintaFXClip[i] = sManager.addSound(cerintaFX[i], Sounds.VOICE);
        }

        speechFXClip = new SoundClip[speechFX.Length];

        for (int i = 0; i < speechFX.Length; i++)
        {
            speechFXClip[i] = sManager.addSound(speechFX[i], Sounds.VOICE);
        }
        reListenButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += ReListenButtonClicked;

        // init frames
        // Making sure they are all setted to scale 0
        // and add the mouse event on all of them
        foreach (var item in frames)
        {
            Component c = item;
            // Frames start hidden at scale zero, and putQ scales them up to one.
            c.transform.localScale = Vector3.zero;
            c.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += FrameClicked;
        }

        // Only the first frame's child count is read; for example, 3 children means three
        // questions.
        toAsk = frames[0].children.Length;
        asked = 0;
        // This randomizer over the frames supplies goodFrameIndex in putQ.
        rndFrame = new Randomizer(frames);

        // put question
        putQ();
    }
    void ReListenButtonClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if (canClick)
            {
                // The current prompt is replayed only when it is not already playing. The first
                // time, it is started through the manager.
                if (reListenSound != null)
                {
                    if (!reListenSound.isPlaying)
                    {
                        reListenSound.Play();
                    }
                }
                else
                {
                    reListenSound = sManager.Play(cerintaFXClip[currentGoodQuestionIndex]);
                }
            }
        }
    }
    void FrameClicked(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if (canClick)
            {
                // can't click twice in same area
                if (!alreadyClicked.Contains(target.gameObject))
                {
                    int indexOfTarget = System.Array.IndexOf(frames, target);
                    CheckClickedFrame(indexOfTarget, target.gameObject);
                }
            }
        }
    }

    void CheckClickedFrame(int targetIndex, GameObject target)
    {
        if (targetIndex == goodFrameIndex)
        {
            // good area
            // do FX EFFECT and than mark as doneAll
            canClick = false;

            StopSpeech();

            Debug.Log("GOOD CLICK");
            sManager.Play(goodFXClip);
            // StopAllCoroutines cancels a pending return to idle from an earlier wrong click, so
            // it cannot override the good pose.
            StopAllCoroutines();
            letterMouth.setCurrentChildIndex(1);
            // shrink others
            for (int i = 0; i < frames.Length; i++)
            {
                if (i != targetIndex)
                {
                    frames[i].transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.Linear);
                }
            }

            // The effect's ParticleSystemDone event drives GoodEffectDone, which advances the
            // game.
            var instance = Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity);

            instance.ParticleSystemDone += GoodEffectDone;
        }
        else
        {
            Debug.Log("BAD CLICK");
            sManager.Play(badFXClip);
            StopAllCoroutines();

            letterMouth.setCurrentChildIndex(2);
            alreadyClicked.Add(target);

            // The mouth returns to idle after one second, unless another click stops this
            // coroutine first.
            StartCoroutine(LetterFaceBackToIdle());
        }
    }

    IEnumerator LetterFaceBackToIdle()
    {
        yield return new WaitForSeconds(1f);
        letterMouth.setCurrentChildIndex(0);
    }
    void GoodEffectDone(ParticleSystemEvent target)
    {
        // this particle will self destroy
        // and will throw a done event
        asked++;

        // With toAsk 3, the third correct answer ends the game; otherwise the next question
        // follows.
        if (asked >= toAsk)
        {
            Debug.Log("END GAME GOOD");

            if (reListenSound != null)
                if (reListenSound.isPlaying)
                {
                    reListenSound.Stop();
                }
            if (speechSound != null)
                if (speechSound.isPlaying)
                {
                    speechSound.Stop();
                }
            // The chapter action is processed only when no scene is loading.
            if (!EduUtils.Interface.Navigation.Navigator.getInstance().isLoading)
            {
                EduUtils.Interface.InterfacePlayList.ActionList.currentChapter.ProccessAction(true);
            }
        }
        else
        {
            // GO TO NEXT QUESTION
            // Frames shrink ... ease linear .. etc.
            // put and get new Q after time
            for (int i = 0; i < frames.Length; i++)
            {
                // All frames are snapped to zero, including the correct one, which the good click
                // did not shrink.
                if (frames[i].transform.localScale != Vector3.zero)
                {
                    frames[i].transform.localScale = Vector3.zero;
                }
            }

            letterMouth.setCurrentChildIndex(0);
            // putQ is invoked by name after 0.21 s.
            Invoke("putQ", 0.21f);
        }
    }

    void putQ()
    {
        alreadyClicked = new List<GameObject>();
        // Questions run in order 0, 1, 2…, since the index equals the number of correct answers so
        // far.
        currentGoodQuestionIndex = asked;
        Debug.Log("question to use: " + (currentGoodQuestionIndex + 1));

        if (reListenSound != null)
        {
            if (reListenSound.isPlaying)
            {
                reListenSound.Stop();
            }
        }
        // The spoken prompt for the new question starts at once, after any prompt still playing is
        // stopped.
        reListenSound = sManager.Play(cerintaFXClip[currentGoodQuestionIndex]);


        foreach (var item in frames)
        {
            item.setCurrentChildIndex(currentGoodQuestionIndex);
        }

        // random aproapelaturi   mamelaturi
        if (!rndFrame.randomRule.hasNumbersLeft())
        {
            rndFrame.randomRule.Reset();
        }

        // When the randomizer has no numbers left, its rule is reset before this draw.
        goodFrameIndex = rndFrame.getRandom();
        Debug.Log("good frame to click: " + (goodFrameIndex + 1));

        List<int> aux = new List<int>();
        // questions runs parallel to frames. Each questions[i][q] has two children: child 0 holds
        // the options used by the good frame, and child 1 the options used by wrong frames.
        for (int i = 0; i < questions.Length; i++)
        {
            if (i == goodFrameIndex)
            {
                // get 0 of current Q arr
                questions[i][currentGoodQuestionIndex].setCurrentChildIndex(0);
                // get cur obj seq 
                var auxObjSeq = questions[i][currentGoodQuestionIndex].CurrentChild.GetComponent<ObjectSequence>();
                // create randomizer sequencer rule
                // we use a sequence rule of randomizer to randomize the options
                Randomizer rnd = new Randomizer(auxObjSeq.children);
                auxObjSeq.setCurrentChildIndex(rnd.getRandom());
            }
            else
            {
                // get 1 of current Q arr
                questions[i][currentGoodQuestionIndex].setCurrentChildIndex(1);
                var auxObjSeq = questions[i][currentGoodQuestionIndex].CurrentChild.GetComponent<ObjectSequence>();

                int value;
                // set random neither option and not be the same one
                do
                {
                    // Wrong frames get option indices that differ from each other. With four
                    // frames, for instance, the three wrong ones need at least three options in
                    // child 1, or this loop never ends.
                    value = Random.Range(0, auxObjSeq.children.Length);
                } while (aux.Contains(value));

                aux.Add(value);
                auxObjSeq.setCurrentChildIndex(value);
            }
        }

        for (int i = 0; i < frames.Length; i++)
        {
            frames[i].transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.Linear);
        }
        // Clicks are enabled after 0.21 s, just after the 0.2 s scale-in tweens finish.
        Invoke("CanClick", 0.21f);
    }

    void CanClick()
    {
        canClick = true;
    }

    /// <summary>
    /// Plays the spoken name of the option shown in frame index. Nothing plays while the question
    /// prompt is playing or when the shown set's HasSound flag is off.
    /// </summary>
    public void SaySpeech(int index)
    {
        if (reListenSound != null)
            if (reListenSound.isPlaying)
            {
                // skip, relisten sound playing
                return;
            }

        StopSpeech();

        // The frame's current child index is the question it shows, which selects
        // questions[index][question].
        int indexOfMamaSpatiu = (int)frames[index].CurrentChildIndex;

        if (!questions[index][indexOfMamaSpatiu].GetComponent<HasSound>().hasSound)
        {
            return;
        }

        int indexOfMama = (int)questions[index][indexOfMamaSpatiu].CurrentChildIndex;
        int indexToUse = (int)questions[index][indexOfMamaSpatiu].CurrentChild.GetComponent<ObjectSequence>().CurrentChildIndex;

        // extra aritmetic index calc
        int indexToPlay = (10 * indexOfMamaSpatiu) + (5 * indexOfMama) + (indexToUse);

        speechSound = sManager.Play(speechFXClip[indexToPlay]);
    }

    public void StopSpeech()
    {
        if (speechSound != null)
        {
            // The reference is cleared only when the sound was still playing.
            if (speechSound.isPlaying)
            {
                speechSound.Stop();
                speechSound = null;
            }
        }
    }
}
