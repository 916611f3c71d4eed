/*
 * Runs a counting game where each round shows a random word. For the bear, the player must pick
 * the circle equal to the number of 'M' letters in the current child's name. For the hedgehog, the
 * circle must equal the number of 'A' letters. Clicking an animal's mouth grows that animal's
 * circles. A correct circle shrinks the others, plays a particle effect and adds the count to that
 * animal's running total, shown as two digit sprites. Once both animals are answered and the
 * effect ends, putQ starts the next round, or die(1) runs after toAsk rounds; each wrong circle
 * costs a life, and die(0) runs at zero lives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using EduUtils;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;
using Random = UnityEngine.Random;

// this Monobehaviour of the single level is responsible for:
//  set the white circles up and down
//  set the next round random
//  set the next sprite random
//  handle all logic by mouse Click
public class BearAndHedgehogCountLetters : MainGameScript
{
	
	/// <summary>
	/// Number of rounds; putQ increments asked before each round, so with 7 the game ends when the
	/// seventh round's second correct answer finishes its effect.
	/// </summary>
	public int toAsk = 7;

	public LifeHUD lifeHUD;

	public AudioClip goodFX;
	public AudioClip badFX;
	public AudioClip clickFX;

	public ParticleSystemCleaner goodEffectPrefab;

	public float circlesGrowSpeed = 0.30f;

	public ObjectSequence word;
	/// <summary>
	/// Index 0 is the bear's mouth; any other index is handled as the hedgehog in AnimalClicked.
	/// </summary>
	public ObjectSequence[] mouths;
	public ObjectSequence[] bearCircles;
	public ObjectSequence[] hedgehogCircles;

	/// <summary>
	/// numbers[0] shows the bear total and numbers[1] the hedgehog total; inner index 0 is the tens
	/// digit and 1 the units digit.
	/// </summary>
	public MultiDimensionalSpriteArray[] numbers;

	public bool canClick;

	private Randomizer rndWord;

	private int asked;
	
	/// <summary>
	/// Wrong circles picked in the current step, so each one can cost a life only once until the
	/// list is renewed.
	/// </summary>
	private List<GameObject> alreadyClicked;

	private int currentWordIndex;

	/// <summary>
	/// Running totals that putQ never resets, so they add up across all rounds.
	/// </summary>
	private int bearSum = 0;
	private int hedgehogSum = 0;

	/// <summary>
	/// Target counts for the current word: hedgehog circles must match the A count, bear circles
	/// the M count.
	/// </summary>
	private int numberofLettersA;
	private int numberofLettersM;
	/// <summary>
	/// True while that animal's circles are open for answering.
	/// </summary>
	private bool canBearCirclesClick;
	private bool canHedgehogCirclesClick;
	
	private bool isBearClicked;
	private bool isHedgehogClicked;
	
	private SoundManager sManager;
	private SoundClip goodFXClip;
	private SoundClip badFXClip;
	private SoundClip clickFXClip;

	private void Start()
	{
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		
		goodFXClip = sManager.addSound(goodFX, "SFX");
		badFXClip = sManager.addSound(badFX, "SFX");
		clickFXClip = sManager.addSound(clickFX, "SFX");
		
		// Every mouth, bear circle and hedgehog circle forwards its mouse events to the matching
		// handler.
		foreach (ObjectSequence mouth in mouths)
		{
			mouth.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += AnimalClicked;
		}
		
		foreach (ObjectSequence circle in bearCircles)
		{
			circle.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += BearCircleClicked;
		}
		
		foreach (ObjectSequence circle in hedgehogCircles)
		{
			circle.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += HedgehogCircleClicked;
		}
		   
		// Create randomizers based on children number 
		rndWord = new Randomizer(word.children);

		// put question up
		putQ();
	}

	void BearCircleClicked(ObjectSequence target, MouseEventType type)
	{
		if (type == MouseEventType.CLICK)
		{
			
			// Accepted only when input is open, the bear circles are active, and this circle is
			// not already a wrong pick this step.
			if (canClick && canBearCirclesClick && !alreadyClicked.Contains(target.gameObject) )
			{
				// A circle's current child index is the number it shows, so the right circle is
				// the one whose index equals the M count.
				if (target.CurrentChildIndex == numberofLettersM)
				{
					// Blocks all further clicks until BearGoodEffectDone runs.
					canClick = false;
					Debug.Log("GOOD CLICK");

					sManager.Play(goodFXClip);
					int index = Array.IndexOf(bearCircles, target);
					for (int i = 0; i < bearCircles.Length; i++)
					{
						if (i != index)
							bearCircles[i].transform.DOScale(Vector3.zero, circlesGrowSpeed).SetEase(Ease.Linear);
					}
					// The particle effect's done event drives the next step, so nothing advances
					// until the particles finish.
					Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity)
						.ParticleSystemDone += BearGoodEffectDone;

					bearSum += numberofLettersM;
					// Example: a total of 13 sets units to 3 and tens to 1; a total of 7 sets tens
					// to 0, which hides that digit.
					numbers[0][1].setCurrentChildIndex(bearSum % 10);
					numbers[0][0].setCurrentChildIndex(bearSum / 10);

					if (numbers[0][0].CurrentChildIndex == 0)
					{
						if(numbers[0][0].gameObject.activeSelf)
							numbers[0][0].gameObject.SetActive(false);
					}
					else
					{
						if(!numbers[0][0].gameObject.activeSelf)
							numbers[0][0].gameObject.SetActive(true);
					}
				}
				else
				{
					Debug.Log("BAD CLICK");
					
					sManager.Play(badFXClip);
					
					// Recording the circle keeps repeated clicks on it from costing more lives; at
					// zero remaining lives the game ends with die(0).
					alreadyClicked.Add(target.gameObject);
					// end level
					if (lifeHUD.decreaseLifes() == 0)
					{
						canClick = false;
						Debug.Log("END GAME BAD");
						die(0);
						return;
					}
				}
			}
		}
	}

	void BearGoodEffectDone(ParticleSystemEvent target)
	{
		for (int i = 0; i < bearCircles.Length; i++)
		{
			// Snaps every circle, including the correct one, to zero once the effect ends.
			if(bearCircles[i].transform.localScale != Vector3.zero)
				bearCircles[i].transform.localScale = Vector3.zero;
		}
					
		// The hedgehog can only be opened while the bear circles are closed and clicks are
		// enabled, so this flag being set means its answer is already done and the round is
		// complete.
		if (isHedgehogClicked)
		{
			if (asked >= toAsk)
			{
				Debug.Log("END GAME GOOD");

				die(1);
				return;
			}
			
			putQ();
			return;
		}
		// Otherwise only the bear is answered: clear wrong picks, close the bear circles and
		// re-enable input so the hedgehog can be opened.
		alreadyClicked = new List<GameObject>();
		canBearCirclesClick = false;
		canClick = true;
		

	}

	/// <summary>
	/// Mirrors BearCircleClicked for the hedgehog side, matching the A count and updating
	/// numbers[1].
	/// </summary>
	void HedgehogCircleClicked(ObjectSequence target, MouseEventType type)
	{
		if (type == MouseEventType.CLICK)
		{
			
			if (canClick && canHedgehogCirclesClick && !alreadyClicked.Contains(target.gameObject) )
			{
				if (target.CurrentChildIndex == numberofLettersA)
				{
					canClick = false;
					Debug.Log("GOOD CLICK");

					sManager.Play(goodFXClip);
					int index = Array.IndexOf(hedgehogCircles, target);
					for (int i = 0; i < hedgehogCircles.Length; i++)
					{
						if (i != index)
							hedgehogCircles[i].transform.DOScale(Vector3.zero, circlesGrowSpeed).SetEase(Ease.Linear);
					}
					Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity)
						.ParticleSystemDone += HedgehogGoodEffectDone;
					
					hedgehogSum += numberofLettersA;
					numbers[1][1].setCurrentChildIndex(hedgehogSum % 10);
					numbers[1][0].setCurrentChildIndex(hedgehogSum / 10);
					
					if (numbers[1][0].CurrentChildIndex == 0)
					{
						if(numbers[1][0].gameObject.activeSelf)
							numbers[1][0].gameObject.SetActive(false);
					}
					else
					{
						if(!numbers[1][0].gameObject.activeSelf)
							numbers[1][0].gameObject.SetActive(true);
					}
				}
				else
				{
					Debug.Log("BAD CLICK");
					
					sManager.Play(badFXClip);
					
					alreadyClicked.Add(target.gameObject);
					// end level
					if (lifeHUD.decreaseLifes() == 0)
					{
						canClick = false;
						Debug.Log("END GAME BAD");
						die(0);
						return;
					}
				}
			}
		}
	}

	/// <summary>
	/// Mirrors BearGoodEffectDone with the two animals' roles swapped.
	/// </summary>
	void HedgehogGoodEffectDone(ParticleSystemEvent target)
	{
		for (int i = 0; i < hedgehogCircles.Length; i++)
		{
			if(hedgehogCircles[i].transform.localScale != Vector3.zero)
				hedgehogCircles[i].transform.localScale = Vector3.zero;
		}
		
		if (isBearClicked)
		{
			if (asked >= toAsk)
			{
				Debug.Log("END GAME GOOD");
				die(1);
				return;
			}
			putQ();
			return;
		}
					
		alreadyClicked = new List<GameObject>();
		canHedgehogCirclesClick = false;
		canClick = true;
	}

	void AnimalClicked(ObjectSequence target, MouseEventType type)
	{
		if (type == MouseEventType.CLICK)
		{
			if (canClick)
			{
				sManager.Play(clickFXClip);
				// Opening one animal is refused while the other's circles are active, and each
				// animal opens once per round; either may go first.
				if (Array.IndexOf(mouths, target) == 0)
				{
					// if bear is clicked before hedgehog don't do nothing
					if (canHedgehogCirclesClick)
						return;
					// if bear was already clicked don't do anything
					if (isBearClicked)
						return;
					
					isBearClicked = true;
					canBearCirclesClick = true;
					for (int i = 0; i < bearCircles.Length; i++)
					{
						bearCircles[i].transform.DOScale(Vector3.one, circlesGrowSpeed).SetEase(Ease.Linear);
					}
				}
				else
				{
					// if hedgehog is clicked before bear don't do nothing
					if (canBearCirclesClick)
						return;
					// if hedgehog was already clicked don't do anything
					if (isHedgehogClicked)
						return;
					
					isHedgehogClicked = true;
					canHedgehogCirclesClick = true;
					for (int i = 0; i < hedgehogCircles.Length; i++)
					{
						hedgehogCircles[i].transform.DOScale(Vector3.one, circlesGrowSpeed).SetEase(Ease.Linear);
					}
				}   
			}
		}
	}

	/// <summary>
	/// Starts a round: counts it, clears per-step state, hides all circles at once and picks the
	/// next word, restarting the randomizer when it runs out.
	/// </summary>
	private void putQ()
	{
		asked++;

		alreadyClicked = new List<GameObject>();

		isHedgehogClicked = false;
		isBearClicked = false;
		canBearCirclesClick = false;
		canHedgehogCirclesClick = false;
		
		foreach (ObjectSequence circle in bearCircles)
		{
			circle.transform.localScale = Vector3.zero;
		}
		
		foreach (ObjectSequence circle in hedgehogCircles)
		{
			circle.transform.localScale = Vector3.zero;
		}
		
		
		// if there is no sprite to shuffle Reset the randomizer
		if (!rndWord.randomRule.hasNumbersLeft())
			rndWord.randomRule.Reset();

		// Shuffle the sprites
		currentWordIndex = rndWord.getRandom(false);
		
		word.setCurrentChildIndex(currentWordIndex);
		Debug.Log("currentWordIndex: " + currentWordIndex);

		
		// Counts letters by splitting the child's name: "MAMA" split on 'A' gives three parts, so
		// the A count is 2.
		numberofLettersA = word.CurrentChild.name.Split('A').Length - 1;
		if (numberofLettersA < 0)
			numberofLettersA = 0;
		
		numberofLettersM = word.CurrentChild.name.Split('M').Length - 1;	
		if (numberofLettersM < 0)
			numberofLettersM = 0;

		// put Question up
		canClick = true;
		
	}
}
