/*
 * Loads GogoneaGolf level prefabs in order, one instance at a time, and subscribes to each
 * instance's level-done and sound events. A finished level advances the index and loads the next
 * one after levelDelay seconds; going past the last index ends with die(1). Sound index 0 plays
 * the bad clip and takes a life, ending with die(0) at zero lives.
 */
using UnityEngine;
using EduUtils.Interface;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.GameUtil;

public class GogoneaGolfLevelManager : MainGameScript
{
    public LifeHUD lifeHUD;
    public AudioClip pushFX;
    public AudioClip goodFX;
    public AudioClip badFX;
    public float levelDelay = 1f;

    public GogoneaGolf[] levels;
    public int currentLevelIndex;

    public GameObject replayButton;

    SoundManager sManager;
    SoundClip pushFXClip;
    SoundClip goodFXClip;
    SoundClip badFXClip;

    [ReadOnly]
    public GogoneaGolf currentLevel;

    [ReadOnly]
    public bool canClick = true;

    void Start()
    {

        SoundManager.reset();
        sManager = SoundManager.getInstance();
        pushFXClip = sManager.addSound(pushFX, "SFX");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        replayButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += ReplayLevel;

        addNextLevel();
    }
    /// <summary>
    /// Serves both advancing and replaying. It loads levels[currentLevelIndex], so a replay with no
    /// index change destroys and re-creates the same level.
    /// </summary>
    void addNextLevel()
    {
        if (currentLevelIndex >= levels.Length)
        {
            Debug.Log("End game good!");
            die(1);
        }
        else
        {
            if (currentLevel != null)
            {
                Destroy(currentLevel.gameObject);
            }

            currentLevel = Instantiate<GogoneaGolf>(levels[currentLevelIndex]);
            // The copy is activated explicitly, so level prefabs may be stored inactive.
            currentLevel.gameObject.SetActive(true);

            currentLevel.GogoneaGolfLevelDone += levelDone;
            currentLevel.DoSound += DoSound;
            canClick = true;
        }
    }

    /// <summary>
    /// canClick blocks replay during the delay after a level ends and after the game is lost.
    /// </summary>
    void ReplayLevel(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick)
        {
            canClick = false;
            addNextLevel();
        }
    }

    void levelDone()
    {
        canClick = false;
        currentLevelIndex++;
        Invoke("addNextLevel", levelDelay);
    }

    public void DoSound(int soundType)
    {

        switch (soundType)
        {
            case 0:
                sManager.Play(badFXClip);

                if (lifeHUD.decreaseLifes() == 0)
                {
                    canClick = false;
                    Debug.Log("END GAME BAD");
                    if (currentLevel != null)
                    {
                        // The whole level is destroyed, so the snail can no longer be played.
                        Destroy(currentLevel.gameObject);
                        currentLevel = null;
                    }
                    
                    die(0);
                }

                break;

            case 1:
                sManager.Play(goodFXClip);
                break;

            // Any index other than 0 or 1 plays the push clip; GogoneaController sends 2 on
            // launch.
            default:
                sManager.Play(pushFXClip);
                break;
        }

        

        
    }
}
