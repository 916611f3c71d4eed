/*
 * Runs a pinball round. Letter circles spawn at random grid points every spawnLetterTime seconds,
 * and the player swings two pads by clicking their hitboxes or pressing Left/A and Right/D. When a
 * circle enters the hammock trigger, the index of its inner ObjectSequence decides the outcome:
 * index 0 scores, narrows and lowers the hammock and tilts its supports, while any other index
 * costs a life. Reaching goodCirclesToWin rips the hammock and ends with die(1) once a particle
 * effect finishes; running out of lives ends with die(0). canClick gates all pad input and is
 * cleared at either end.
 */
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;
using DG.Tweening;

public class BearPinball : MainGameScript
{
    public LifeHUD lifeHUD;
    public float leftPadInitialZAngle = -10;
    public float leftPadRotateAngle = 45;
    public float rightPadInitialZAngle = 10;
    public float rightPadRotateAngle = -45;
    public float padsMoveSpeed = 1;
    public float spawnLetterTime = 2;

    public int goodCirclesToWin = 6;

    public float shrinkAmount = 0.05f;
    public float goDownAmount = 0.2f;
    public float supportRotateAngle = 3;

    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;

    public ParticleSystemCleaner goodEffectPrefab;
    public GameObject letterPrefab;

    public Transform[] pads;
    public GameObject[] hitboxes;
    public Transform[] letterSpawnGridPoints;
    public Transform[] supports;
    public GameObject hamac;
    public GameObject hamacRipped;
    public GameObject hamacTriggerZone;
    public Transform hamacTransform;

    public bool canClick;

    /// <summary>
    /// Each pad is locked while its swing runs, so clicks or key presses during a swing are
    /// ignored.
    /// </summary>
    bool canLeftPadMove = true;
    bool canRightPadMove = true;

    Randomizer rndPosition;
    Randomizer rndLetter;

    int score;

    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;
    SoundClip clickFXClip;

    

    #region Monobehaviour API

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        hamacTriggerZone.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += HamaTriggerEntered;
        hitboxes[0].GetOrAddComponent<MouseEventSystem>().MouseEvent += LeftPadClicked;
        hitboxes[1].GetOrAddComponent<MouseEventSystem>().MouseEvent += RightPadClicked;

        rndLetter = new Randomizer(1, 9, false);
        // Picks among all letterSpawnGridPoints, which its result indexes.
        rndPosition = new Randomizer(letterSpawnGridPoints, false);

        putQ();
    }

    void LeftPadClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN  && canClick && canLeftPadMove)
        {
            LeftPadMove();
        }
    }

    void RightPadClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick && canRightPadMove)
        {
            RightPadMove();
        } 
    }

    /// <summary>
    /// Only objects named with Circle_Litere are judged, and child 1 of each circle carries the
    /// ObjectSequence that marks it good or bad.
    /// </summary>
    void HamaTriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.name.Contains("Circle_Litere"))
        {
            if (other.transform.GetChild(1).gameObject.GetComponent<ObjectSequence>().CurrentChildIndex > 0)
            {
                Debug.Log("BAD LETTER");
                sManager.Play(badFXClip);

                // When decreaseLifes returns 0, the spawn loop is cancelled, input stops and this
                // circle is not destroyed.
                if (lifeHUD.decreaseLifes() == 0)
                {
                    CancelInvoke();
                    canClick = false;
                    Debug.Log("END GAME BAD");
                    die(0);
                   
                }
                else
                {
                    Destroy(other.gameObject);
                }
                
            }
            else
            {

                score++;
                // The win comes on score goodCirclesToWin, which is 6 with the default.
                if (score >= goodCirclesToWin)
                {
                    // CancelInvoke stops the SpawnLetter loop, and removing the trigger handler
                    // keeps later circles from scoring or costing lives during the end effect.
                    CancelInvoke();
                    canClick = false;
                    hamacTriggerZone.GetOrAddComponent<ColliderEventSystem>().TriggerEntered -= HamaTriggerEntered;
                    hamac.SetActive(false);
                    hamacRipped.SetActive(true);
                    // The supports snap back to identity rotation, which undoes the tilt added for
                    // each good circle.
                    supports[0].rotation = Quaternion.identity;
                    supports[1].rotation = Quaternion.identity;
                    sManager.Play(goodFXClip);
                    // die(1) waits for the effect's ParticleSystemDone event, which GoodEffectDone
                    // handles.
                    Instantiate(goodEffectPrefab, hamac.transform.position, Quaternion.identity).ParticleSystemDone += GoodEffectDone;
                }
                else
                {
                    Debug.Log("GOOD LETTER");
                    sManager.Play(goodFXClip);
                    // Renaming the circle stops it from matching Circle_Litere again, so it cannot
                    // score twice if it re-enters the trigger. Clearing its shared material drops
                    // that material's bounce and friction settings.
                    other.name = "temp";
                    other.gameObject.GetComponent<CircleCollider2D>().sharedMaterial = null;
                    // With the defaults, each good circle cuts the hammock's x scale by 0.05 and
                    // lowers it 0.2 units. Its y scale is forced to 1 and its z position to 0.
                    hamacTransform.localScale = new Vector3(hamacTransform.localScale.x - shrinkAmount, 1, 1);
                    hamacTransform.position = new Vector3(hamacTransform.position.x, hamacTransform.position.y - goDownAmount, 0);
                    // Each good circle tilts the two supports by supportRotateAngle degrees, in
                    // opposite directions.
                    supports[0].Rotate(new Vector3(0, 0, -supportRotateAngle));
                    supports[1].Rotate(new Vector3(0, 0, supportRotateAngle));
                }
                    
            }
            
        }
    }

    void GoodEffectDone(ParticleSystemEvent target)
    {
        Debug.Log("END GAME GOOD");
        die(1);
    }

    #endregion

    #region putQ

    /// <summary>
    /// InvokeRepeating by method name spawns the first circle at once, then one every
    /// spawnLetterTime seconds (2 by default).
    /// </summary>
    void putQ()
    {
        InvokeRepeating("SpawnLetter", 0, spawnLetterTime);

        canClick = true;
    }

    void SpawnLetter()
    {
        if (!rndPosition.randomRule.hasNumbersLeft())
        {
            rndPosition.randomRule.Reset();
        }
        int randomPositionIndex = rndPosition.getRandom();
        GameObject temp = Instantiate(letterPrefab, letterSpawnGridPoints[randomPositionIndex].position, Quaternion.identity);

  

        // About half the circles get index 0, the good kind. The rest get an index from rndLetter,
        // which HamaTriggerEntered treats as bad unless that index is 0.
        if (Random.value < 0.5f)
        {
            temp.transform.GetChild(1).gameObject.GetComponent<ObjectSequence>().setCurrentChildIndex(0);
        }
        else
        {
            if (!rndLetter.randomRule.hasNumbersLeft())
            {
                rndLetter.randomRule.Reset();
            }

            temp.transform.GetChild(1).gameObject.GetComponent<ObjectSequence>().setCurrentChildIndex(rndLetter.getRandom());
        }

        
    }

    #endregion

    #region Update

    void Update()
    {
        if (canClick)
        {
            if (canLeftPadMove)
            {
                if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
                {
                    LeftPadMove();
                }
            }

            if (canRightPadMove)
            {
                if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
                {
                    RightPadMove();
                }
            }
            
        }
        
    }

    #endregion


    #region Pads Move

    /// <summary>
    /// The pad turns to leftPadRotateAngle over padsMoveSpeed seconds, then a second tween, delayed
    /// by the same time, turns it back. With the default of 1 the swing lasts 2 s, and the pad
    /// unlocks only when the return tween completes.
    /// </summary>
    void LeftPadMove()
    {
        sManager.Play(clickFXClip);
        canLeftPadMove = false;
        pads[0].DORotate(new Vector3(0, 0, leftPadRotateAngle), padsMoveSpeed, RotateMode.Fast).SetEase(Ease.Linear);
        pads[0].DORotate(new Vector3(0, 0, leftPadInitialZAngle), padsMoveSpeed, RotateMode.Fast).SetEase(Ease.Linear).SetDelay(padsMoveSpeed).OnComplete(()=>
        {
            canLeftPadMove = true;
        });
    }

    void RightPadMove()
    {
        sManager.Play(clickFXClip);
        canRightPadMove = false;
        pads[1].DORotate(new Vector3(0, 0, rightPadRotateAngle), padsMoveSpeed, RotateMode.Fast).SetEase(Ease.Linear);
        pads[1].DORotate(new Vector3(0, 0, rightPadInitialZAngle), padsMoveSpeed, RotateMode.Fast).SetEase(Ease.Linear).SetDelay(padsMoveSpeed).OnComplete(()=>
        {
            canRightPadMove = true;
        });
    }

    #endregion
}
