/*
 * Plays the levels in order. Each one is a fresh copy of the prefab at currentLevelIndex, whose
 * result events are hooked up here. A win advances the index; a loss keeps it, so after levelDelay
 * the same level is rebuilt. A loss or a replay click costs a life, and at zero lives the level is
 * destroyed and die(0) ends the game. Passing the last level calls die(1).
 */
using UnityEngine;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using DG.Tweening;

public class WakeUpSerbanLevelManager : MainGameScript
{
	public LifeHUD lifeHUD;
	public AudioClip goodFX;
	public AudioClip badFX;
	public WakeUpSerban[] levels;
	public int currentLevelIndex;
	public GameObject replayButton;
	
	[ReadOnly]
	public WakeUpSerban currentLevel;
	[ReadOnly]
	public bool canClick = true;
	
	public float levelDelay = 1;
	
	private SoundManager sManager;
	private SoundClip goodFXClip;
	private SoundClip badFXClip;

	void Start () {
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		goodFXClip = sManager.addSound(goodFX, "SFX");
		badFXClip = sManager.addSound(badFX, "SFX");
		replayButton.GetOrAddComponent<MouseEventSystem> ().MouseEvent += ReplayLevel;
		addNextLevel();
	}
	
	private void addNextLevel()
	{
		if (currentLevelIndex >= levels.Length) {
			Debug.Log ("End game good!");
			die (1);
			return;
		}

		// The previous copy is removed before the next is created, so only one level exists at a
		// time.
		if (currentLevel != null) {
			Destroy (currentLevel.gameObject);
		}

		currentLevel = Instantiate(levels [currentLevelIndex]);
		currentLevel.gameObject.SetActive(true);
		currentLevel.WakeUpSerbanLevelDone += levelDone;
		currentLevel.DoSound += DoSound;
		canClick = true;
	}

	private void ReplayLevel(GameObject target, MouseEventType type)
	{
		if (type != MouseEventType.CLICK || !canClick) {
			return;
		}
		
		// Replaying costs a life just like a lost level.
		sManager.Play (badFXClip);
		if (lifeHUD.decreaseLifes () == 0) {
			canClick = false;
			Debug.Log ("END GAME BAD");
			if (currentLevel != null) {
				Destroy (currentLevel.gameObject);
				currentLevel = null;
			}

			die (0);
			return;
		}
		
		// Blocks further replay clicks until addNextLevel sets canClick again.
		canClick = false;
		addNextLevel ();
	}
	
	void levelDone (int doneIndex)
	{
		// No level follows once DoSound has ended the game and cleared currentLevel.
		if (currentLevel == null) {
			return;
		}
		canClick = false;
		if (doneIndex == 1) {
			currentLevelIndex++;
		}

		// addNextLevel is invoked by name after levelDelay seconds.
		Invoke ("addNextLevel", levelDelay);
	}
	
	public void DoSound(int soundType)
	{
		if (soundType == 1) {
			sManager.Play (goodFXClip);
		} else if (soundType == 0) {
			sManager.Play (badFXClip);
			if (lifeHUD.decreaseLifes () == 0) {
				canClick = false;
				Debug.Log ("END GAME BAD");
				if (currentLevel != null) {
					Destroy (currentLevel.gameObject);
					currentLevel = null;
				}

				die (0);
			}
		}
	}
}
