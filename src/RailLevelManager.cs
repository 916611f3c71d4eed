using UnityEngine;
using EduUtils.Interface;
using EduUtils.Native;
using EduUtils.Interface.Navigation;
using EduUtils.Sound;

/// <summary>
/// 
/// A simple MainGameScript in for a mini game. It manage the level and level changes
/// 
/// </summary>
public class RailLevelManager : MainGameScript {

	/// <summary>
	/// Shows one RailGameLevel at a time and counts lives across them.
	/// </summary>
	public LifeHUD lifeHUD;
	public AudioClip goodFX;
	public AudioClip clickFX;
	public AudioClip trainFX;
	public RailGameLevel[] levels;
	public int currentLevel;


	[HideInInspector]
	public SoundManager sManager;
	[HideInInspector]
	public SoundClip goodFXClip;
	[HideInInspector]
	public SoundClip clickFXClip;
	[HideInInspector]
	public SoundClip trainFXClip;
    
    
	// Use this for initialization
	void Start () {
		// The sound manager is reset before this game registers its clips, which the levels play
		// through mainScript.
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		goodFXClip=sManager.addSound (goodFX, "SFX");
		clickFXClip=sManager.addSound (clickFX, "SFX");
		trainFXClip=sManager.addSound (trainFX, "SFX");
		showLevel();
	}

	/// <summary>
	/// displays the current level
	/// </summary>
	private void showLevel(){
		// Every level is hidden so that only the current one is active.
		foreach (RailGameLevel currentLevel in levels) {
			currentLevel.gameObject.SetActive (false);
		}
		levels [currentLevel].gameObject.SetActive (true);
		// Handlers are added each time a level is shown; each level is shown only once while
		// currentLevel moves forward.
		levels [currentLevel].BadClick += doGameBadClick;
		levels [currentLevel].EndLevel += levelEndGood;
	}

	/// <summary>
	/// the event that is called when a level is completed
	/// </summary>
	private void levelEndGood()
    {
		Debug.Log ("Level good, maybe add some sound/effect before showing next level.");
		currentLevel++;
		// Past the last level the game ends as a win.
		if (currentLevel < levels.Length) {
			showLevel ();	
		} else {
			Debug.Log ("end game good!");
			die (1);
		}
	}

	/// <summary>
	/// the event that gets called when a player tries to star an interupted path. It reduces the life count and ends the game when no lifes are left
	/// </summary>
	private void doGameBadClick(){
		Debug.Log ("tryed to start train with incomplete path. BAD CLICK!");//bad play -1 life
		// Each bad click costs a life; at zero the level is hidden and the game ends as a loss.
		if (lifeHUD.decreaseLifes () == 0) {
			Debug.Log ("END GAME BAD");
			levels [currentLevel].gameObject.SetActive (false);
			die(0);
		}
	}



}
