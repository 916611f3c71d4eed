/*
 * Runs a tap-the-right-letter round in which circles form two interleaved groups (even and odd
 * indexes) that bob down and back up on a repeating tween. Each pass refills a group with one
 * correct letter, one power-up and random wrong letters. Clicking the correct letter drops a bread
 * crumb whose mass depends on the ant's potion buff, a wrong letter costs a life, and clicking a
 * potion or roller skates spawns that prefab. Objects reaching the ground hole are destroyed, and
 * each "firimitura" one counts toward breadCrumbsNeededToWin. canClick gates every click and is
 * cleared whenever die(1) or die(0) is called.
 */
using UnityEngine;
using EduUtils.Visual;
using EduUtils.Events;
using DG.Tweening;
using System.Collections.Generic;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.GameUtil;

public class AntGettingFood : MainGameScript {
	public LifeHUD lifeHUD;

	public float circleLettersMoveSpeed = 3f;
	public float circleLettersWaitTime = 3f;
	public float circleLetterYCoordToMoveInitial = 6.38f;
	public float circleLetterYCoordToMove = -7.47f;
	public int goodFLettersSimultaneously = 2;
	public float breadCrumbNormalMass = 5f;
	public int breadCrumbsNeededToWin = 10;

	/// <summary>
	/// Bread crumbs spawned by correct clicks that have not yet reached the hole; GroundHoleEntered
	/// removes each one as it is collected.
	/// </summary>
	[HideInInspector] public List<Rigidbody2D> breadCrumbs;

	public AudioClip goodFX;
	public AudioClip badFX;
	public AudioClip clickFX;

	public ParticleSystemCleaner goodEffectPrefab;

	public AntController antController;

	public GameObject breadCrumbPrefab;
	public GameObject potionPrefab;
	public GameObject rollerSkatePrefab;

	public GameObject[] circles;

	public GameObject[] rollerSkates;
	public GameObject[] potions;

	public ObjectSequence[] letters;
	public ObjectSequence[] letterBgs;

	public GameObject groundHole;

	private Randomizer rndBadLetter;
	private Randomizer rndLetterBg;

	private int breadCrumbsCollected;

	private List<int> goodIndexes;

	/// <summary>
	/// Set by putQ and cleared when the round ends; all three click handlers ignore input while it
	/// is false.
	/// </summary>
	public bool canClick;

	private SoundManager sManager;
	private SoundClip goodFXClip;
	private SoundClip badFXClip;
	private SoundClip clickFXClip;

	// Use this for initialization
	void Start () {
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		goodFXClip = sManager.addSound(goodFX, "SFX");
		badFXClip = sManager.addSound(badFX, "SFX");
		clickFXClip = sManager.addSound(clickFX, "SFX");

		foreach (ObjectSequence socket in letters) {
			socket.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += LetterClicked;
		}
		foreach (GameObject rollerSkate in rollerSkates){
			rollerSkate.GetOrAddComponent<MouseEventSystem>().MouseEvent += RollerSkateClicked;
		}
		foreach (GameObject potion in potions) {
			potion.GetOrAddComponent<MouseEventSystem>().MouseEvent += PotionClicked;
		}

		groundHole.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += GroundHoleEntered;

		// The range given starts at 1, leaving out child 0, which LetterClicked treats as the
		// correct letter; every letter socket is assumed to have as many children as letters[0].
		rndBadLetter = new Randomizer(1, letters[0].children.Length-1, false);

		rndLetterBg = new Randomizer(letterBgs[0].children, false);

		breadCrumbs = new List<Rigidbody2D>();

		putQ();
	}

	private void GroundHoleEntered (ColliderEventSystem eventTarget, Collider2D other){
		// Power-ups that fall into the hole just vanish and do not count toward the goal.
		if (other.name.Contains("potion")){
			Destroy(other.gameObject);
			return;
		}
		if (other.name.Contains("roller_skates")){
			Destroy(other.gameObject);
			return;
		}
		if (other.name.Contains("firimitura"))
			{
			sManager.Play(goodFXClip);
			Instantiate(goodEffectPrefab, groundHole.transform.position, Quaternion.identity);
			breadCrumbsCollected++;
			// Keeps breadCrumbs in step with the crumbs still in the scene before the object is
			// destroyed.
			breadCrumbs.Remove(other.gameObject.GetComponent<Rigidbody2D>());
			Destroy(other.gameObject);
			// With the default of 10, the tenth crumb to reach the hole ends the round through
			// die(1).
			if (breadCrumbsCollected >= breadCrumbsNeededToWin)
				{
				canClick = false;
				Debug.Log("END GAME GOOD");
				StopAllCoroutines();
				die(1);
				}
			}
	}

	private void PotionClicked (GameObject target, MouseEventType type){
		if (type == MouseEventType.CLICK && canClick){
			sManager.Play(clickFXClip);
			// Hides the clicked object's parent and spawns the potion prefab at that parent's
			// position.
			target.transform.parent.gameObject.SetActive(false);
			Instantiate(potionPrefab, target.transform.parent.position, Quaternion.identity);
		}
	}

	private void RollerSkateClicked (GameObject target, MouseEventType type){
		if (type == MouseEventType.CLICK && canClick){
			sManager.Play(clickFXClip);
			target.transform.parent.gameObject.SetActive(false);
			Instantiate(rollerSkatePrefab, target.transform.parent.position, Quaternion.identity);
		}
	}

	private void LetterClicked (ObjectSequence target, MouseEventType type){
		if (type == MouseEventType.CLICK && canClick){
			// The circle is hidden on any click, right or wrong, until SetUpCirclesAndLetter
			// reactivates its group.
			target.transform.parent.gameObject.SetActive(false);
			// Child 0 is the correct letter; SetUpCirclesAndLetter gives it to exactly one circle
			// per pass.
			if (target.CurrentChildIndex == 0){
				Debug.Log("GOOD CLICK");
				sManager.Play(goodFXClip);
				Rigidbody2D breadCrumb = Instantiate(breadCrumbPrefab, target.transform.parent.position, Quaternion.identity).GetComponent<Rigidbody2D>();
				// A buffed ant's crumbs get mass 1 instead of breadCrumbNormalMass (default 5).
				if (!antController.isPotionBuffed){
					breadCrumb.mass = breadCrumbNormalMass;
				}else{
					breadCrumb.mass = 1f;
				}
				breadCrumbs.Add(breadCrumb);
				
			}else{
				Debug.Log("BAD CLICK");
				sManager.Play(badFXClip);
				// decreaseLifes returns the lives left, so the round ends when the last one is
				// lost.
				if (lifeHUD.decreaseLifes() == 0){
					StopAllCoroutines();
					canClick = false;
					Debug.Log("END GAME BAD");
					die(0);
				}
			}
		}
	}

	// DO NOT DELETE putQ(), MoveCircleLetters(int circleGroup), RestartMovingCircles(int circleGroup) and StartSecondgroup()
	private void putQ (){
		MoveCircleLetters(0);
		// Invoke finds the method by its name string, so renaming StartSecondgroup breaks the
		// second group without a compile error; with defaults, group 1 starts 3 s after group 0.
		Invoke("StartSecondgroup", circleLettersWaitTime);
		canClick = true;
	}

	private void StartSecondgroup (){
		MoveCircleLetters(1);
	}

	private void MoveCircleLetters (int circleGroup){
		SetUpCirclesAndLetter(circleGroup);
		// Stepping by 2 from circleGroup selects only this group's circles: group 0 gets indexes
		// 0, 2, 4…, and group 1 gets 1, 3, 5….
		for(int i = circleGroup; i < letterBgs.Length; i+=2){
			Transform currentTransform = letterBgs[i].transform.parent;
			// circleLettersMoveSpeed is used as a duration: with the default 3, the circle moves
			// down for 3 s, then the second tween waits 3 s and brings it back up over 3 s.
			currentTransform.DOMoveY(circleLetterYCoordToMove, circleLettersMoveSpeed).SetEase(Ease.InOutQuad);
			currentTransform.DOMoveY(circleLetterYCoordToMoveInitial, circleLettersMoveSpeed).SetEase(Ease.InOutQuad).SetDelay(circleLettersMoveSpeed);
		}
		// Restarts the group after one full down-and-up cycle (6 s with defaults), so the loop
		// repeats until StopAllCoroutines is called.
		StartCoroutine(RestartMovingCircles(circleGroup, circleLettersMoveSpeed*2));
	}

	private System.Collections.IEnumerator RestartMovingCircles(int circleGroup, float waitTime){
		yield return new WaitForSeconds(waitTime);
		MoveCircleLetters(circleGroup);
	}

	private void SetUpCirclesAndLetter (int circleGroup){
		// The list is rebuilt on every pass and holds only this group's two chosen indexes.
		goodIndexes = new List<int>();
		for (int i = circleGroup; i < letterBgs.Length; i+=2){
			if (letters[i].gameObject.activeSelf == false){
				letters[i].gameObject.SetActive(true);
			}
			if (letterBgs[i].gameObject.activeSelf == false){
				letterBgs[i].gameObject.SetActive(true);
			}
			// Clears any power-up left from this slot's previous pass before new roles are
			// assigned.
			if (potions[i].activeSelf == true){
				potions[i].SetActive(false);
			}
			if (rollerSkates[i].activeSelf == true){
				rollerSkates[i].SetActive(false);
			}
			GameObject currentGameObject = letterBgs[i].transform.parent.gameObject;
			if (currentGameObject.activeSelf == false){
				currentGameObject.SetActive(true);
			}

			// When the pool reports no numbers left, it is reset before the next draw.
			if (rndLetterBg.randomRule.hasNumbersLeft() == false){
				rndLetterBg.randomRule.Reset();
			}
			letterBgs[i].setCurrentChildIndex(rndLetterBg.getRandom());
		}

		// Picks a slot inside this group: with 8 letters, Random.Range(0, 4) gives 0 to 3, so
		// group 1 yields 1, 3, 5 or 7; letters and letterBgs are assumed to be the same length.
		int firstGoodIndex = Random.Range(0, letters.Length/2)*2 + circleGroup;
		goodIndexes.Add(firstGoodIndex);
		int secondGoodIndex;
		// Redraws until the second index differs from the first, so each group needs at least two
		// slots or this loop cannot finish.
		do {
			secondGoodIndex = Random.Range(0, letters.Length/2)*2 + circleGroup;
		}while (goodIndexes.Contains(secondGoodIndex));
		goodIndexes.Add(secondGoodIndex);
		for(int i = circleGroup; i < letters.Length; i+=2){
			if (goodIndexes.Contains(i)){
				// The first chosen slot hides its letter and background and shows either a potion
				// or roller skates, each with even odds.
				if (i == firstGoodIndex){
					letterBgs[i].gameObject.SetActive(false);
					letters[i].gameObject.SetActive(false);
					if (Random.value < .5f){
						potions[i].SetActive(true);
					}else{
						rollerSkates[i].SetActive(true);
					}
				}else{
					// The second chosen slot shows the correct letter.
					letters[i].setCurrentChildIndex(0);
				}
				continue;
			}

			if (rndBadLetter.randomRule.hasNumbersLeft() == false){
				rndBadLetter.randomRule.Reset();
			}
			letters[i].setCurrentChildIndex(rndBadLetter.getRandom());
		}
	}
}
