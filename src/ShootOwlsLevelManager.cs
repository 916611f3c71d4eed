/*
 * Runs the owl-shooting game as a chain of ShootOwls levels. It instantiates
 * levels[currentLevelIndex] and listens to its done and sound events. Each finished level advances
 * after levelDelay seconds, and die(1) runs after the last one. A shot counter sprite is refilled
 * each level and counted down by DecreaseNumber on every cannon shot. Running out of shots,
 * pressing replay, or sound type 0 each cost a life; losing the last one destroys the level and
 * calls die(0).
 */
using EduUtils;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

public class ShootOwlsLevelManager : MainGameScript
{
    public LifeHUD lifeHUD;

    public AudioClip boomFX;
    public AudioClip goodFX;
    public AudioClip badFX;

    public ObjectSequence number;
    
    public float levelDelay = 1;
    
    public ShootOwls[] levels;
    public int currentLevelIndex = 0;

    public GameObject replayButton;

    [HideInInspector]
    public SoundManager sManager;
    /// <summary>
    /// Public so CanonController can play the boom sound through this manager.
    /// </summary>
    [HideInInspector]
    public SoundClip boomFXClip;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    
    
    [ReadOnly]
    public ShootOwls currentLevel;
    
    [ReadOnly]
    public bool canClick = true;

    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        boomFXClip = sManager.addSound(boomFX, "SFX");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        replayButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += ReplayLevel;


        addNextLevel();
        
    }

    /// <summary>
    /// Called from Start, from ReplayLevel with the same index, which rebuilds the current level,
    /// and through Invoke after levelDone.
    /// </summary>
    private void addNextLevel()
    {
        // if we are out the index
        if (currentLevelIndex >= levels.Length)
        {
            Debug.Log("End game good!");
            die(1);
            return;
        }

        // if there's a previous level destroy it
        if(currentLevel != null)
            Destroy(currentLevel.gameObject);
   

        currentLevel = Instantiate(levels[currentLevelIndex]);
        
        // Activated explicitly so the copy runs even if the template in levels is inactive.
        currentLevel.gameObject.SetActive(true);
        currentLevel.ShootOwlsLevelDone += levelDone;
        currentLevel.DoSound += DoSound;
        // Counter starts at the last child index, for example 5 with six children.
        number.setCurrentChildIndex(number.children.Length - 1);

        canClick = true;
    }

    void ReplayLevel(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if (canClick)
            {
                sManager.Play(badFXClip);
                if (lifeHUD.decreaseLifes() == 0)
                {
                    canClick = false;
                    Debug.Log("END GAME BAD");
                    if (currentLevel != null)
                    {
                        // The whole level is destroyed, so it does not stay visible.
                        Destroy(currentLevel.gameObject);
                        currentLevel = null;
                    }
                    die(0);
                    return;
                }
                // Input stays closed until addNextLevel reopens it.
                canClick = false;
                addNextLevel();
            }
        }
    }

    void levelDone()
    {
        // Closing input stops replay clicks during the levelDelay wait.
        canClick = false;
        currentLevelIndex++;
        // go next level
        Invoke("addNextLevel", levelDelay);
        
    }



    /// <summary>
    /// Type 1 plays the good sound, type 0 plays the bad sound and costs a life, type 2 plays the
    /// boom.
    /// </summary>
    public void DoSound(int soundType)
    {
        // sound level done
        if (soundType == 1)
            sManager.Play(goodFXClip);
        // sound level lost
        else if (soundType == 0)
        {
            sManager.Play(badFXClip);
            if (lifeHUD.decreaseLifes() == 0)
            {
                canClick = false;
                Debug.Log("END GAME BAD");
                if (currentLevel != null)
                {
                    Destroy(currentLevel.gameObject);
                    currentLevel = null;
                }
                die(0);
                return;
            }
        }
            
        // sound level boom
        else if (soundType == 2)
            sManager.Play(boomFXClip);
    }

    public void DecreaseNumber()
    {
        int currentIndex = (int)number.CurrentChildIndex;

        currentIndex--;
        
        // With six children, starting at index 5, the fifth shot drops the value to 0: a life is
        // lost and the counter refills, so index 0 is never shown.
        if (currentIndex <= 0)
        {
            sManager.Play(badFXClip);
            if (lifeHUD.decreaseLifes() == 0)
            {
                canClick = false;
                Debug.Log("END GAME BAD");
                if (currentLevel != null)
                {
                    Destroy(currentLevel.gameObject);
                    currentLevel = null;
                }
                die(0);
                return;
            }
            
            number.setCurrentChildIndex(number.children.Length - 1);
        }
        else
        {
            number.setCurrentChildIndex(currentIndex);   
        }
    }
}
