/*
 * Runs the sun-light levels in order, keeping a copy of one level prefab at a time and listening
 * to its done and sound events. It plays the matching sound effect and takes a life on mistakes.
 * It calls die(1) after the last level and die(0) when the lives run out.
 */
using UnityEngine;
using UnityEngine.Events;
using EduUtils.Interface;
using EduUtils.GameUtil;
using EduUtils.Sound;

public class DrawSunLightLevelManager : MainGameScript
{
    public LifeHUD lifeHUD;
    public float levelDelay = 1;
    public AudioClip pickUpFX;
    public AudioClip goodFX;
    public AudioClip badFX;
    [ReadOnly]
    public bool canClick = true;

    public DrawSunLight[] levels;
    public int currentLevelIndex = 0;
    [ReadOnly]
    public DrawSunLight currentLevel = null;

    private SoundManager sManager;
    private SoundClip pickUpFXClip,goodFXClip,badFXClip;

    // Start is called before the first frame update
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        pickUpFXClip = sManager.addSound(pickUpFX,"SFX");
        goodFXClip = sManager.addSound(goodFX,"SFX");
        badFXClip = sManager.addSound(badFX,"SFX");
        addNextLevel();
    }

    void addNextLevel()
    {
        // Passing the last index wins the game; e.g. with 3 levels, a win on index 2 makes it 3
        // and the next call ends the game.
        if(currentLevelIndex >= levels.Length)
        {
            Debug.Log("End game good!");
            die(1);
            return;
        }
        // The old copy is destroyed before the next is made, so only one level runs at a time.
        if(currentLevel != null)
            Destroy(currentLevel.gameObject);
        currentLevel = Instantiate(levels[currentLevelIndex]);
        currentLevel.gameObject.SetActive(true);
        currentLevel.DrawSunLightLevelDone += levelDone;
        currentLevel.DoSound += DoSound;
        canClick = true;
    }

    void levelDone(int doneIndex)
    {
        canClick = false;
        // Only a win (1) advances; a timeout (0) reloads the same level after levelDelay.
        if(doneIndex == 1)
            currentLevelIndex++;
        Invoke("addNextLevel",levelDelay);
    }

    public void DoSound(int soundType)
    {
        // Code 1 plays the good sound, 0 plays the bad sound and takes a life, and any other code,
        // such as 2, plays the pick-up sound.
        if(soundType == 1)
        {
            sManager.Play(goodFXClip);
        }
        else if(soundType == 0)
        {
            sManager.Play(badFXClip);
            if(lifeHUD.decreaseLifes()==0)
            {
                canClick = false;
                Debug.Log("END GAME BAD");
                if(currentLevel != null)
                {
                    // The whole level is destroyed, so nothing of it stays in the scene.
                    Destroy(currentLevel.gameObject);
                    currentLevel = null;
                }
                die(0);
            }
        }
        else
        {
            sManager.Play(pickUpFXClip);
        }
    }
}
