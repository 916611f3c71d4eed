/*
 * Runs a hook-and-claw round: a swinging hook is fired at randomly placed items, hauled good items
 * are collected, and bad items or a runner object (bursuc) that grabs good items cost lives. putQ
 * builds each level behind a white screen, and positionItem places the items one at a time through
 * the shared canPlaceNext flag. Update fires the hook and judges whatever reaches hookTarget. The
 * hook flags isRotating, isShooting and isComingBack are shared with GoldMinerHook, so the order
 * in which they are set decides which hook phase runs. A level ends when no good item remains,
 * which leads to the next level or to die(1); losing all lives leads to die(0).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.GameUtil;
using EduUtils.Visual;
using DG.Tweening;
using EduUtils.Sound;
using EduUtils.Events;

public class GoldMiner : EduUtils.Interface.MainGameScript 
{
	public LifeHUD lifeHUD;

	/// <summary>
	/// Number of levels to play; the next level starts only while asked is below this.
	/// </summary>
	public int toAsk = 1;
	public int itemsToGenPerLevel = 5;
	public AudioClip goodFX, hookDownFX, hookUpFX, badFX;
	
	/// <summary>
	/// Seconds between bursuc runs; putQ restarts the repeating BursucRun schedule with this period
	/// on every level.
	/// </summary>
	public float bursucTimer = 20f;

	/// <summary>
	/// Duration in seconds of one run to bursucRunXCoord; Start caps it at bursucTimer so a run is
	/// never longer than the interval between runs.
	/// </summary>
	public float bursucRunSpeed = 2f;
	public float bursucRunXCoord = 10f;
	/// <summary>
	/// Counts levels shown; it is incremented only when a level with at least two good items is
	/// revealed.
	/// </summary>
	[ReadOnly]public int asked = 0;
	public GameObject bursuc;
	public Transform upperLimit, lowerLimit;
	public GoldMinerHook hook;
	public Collider2D badZone;
	public GoldMinerItem[] goodItems;
	public SpriteRenderer blackScreen;
	public float fadeDuration = 1;
	/// <summary>
	/// Items of the current level; putQ replaces this list, and items are removed when hauled in or
	/// carried off by bursuc.
	/// </summary>
	public List<GoldMinerItem> itemsOnScreen;
	public bool canClick = false;

	private Randomizer rndLetter = null;
	/// <summary>
	/// canPlaceNext is cleared while positionItem searches for a spot and set again when it
	/// finishes, so putQ places items one after another; firstLoad lets only the first level skip
	/// the fade and the hook reset.
	/// </summary>
	private bool canPlaceNext = true, firstLoad = true;

	// Bursuc
	private float bursucInitialXCoord;
	/// <summary>
	/// Set while bursuc carries an item, so it grabs at most one item per run.
	/// </summary>
	private bool hasBursucAHuman = false;


	public EduUtils.Visual.ParticleSystemCleaner goodEffectPrefab;
	private bool originalScaleSpeed = false;

	public DOTweenAnimation circleRotateAnimation;

	private SoundManager sManager;
	private SoundClip goodFXClip, hookDownFXClip, hookUpFXClip, badFXClip;
	/// <summary>
	/// Handle to the reel-in sound, kept so it can be stopped when the item arrives.
	/// </summary>
	private AudibleSound currentPlayingHookUpSound;

	private void Start()
	{
		EduUtils.Sound.SoundManager.reset ();
		sManager = SoundManager.getInstance ();
		goodFXClip = sManager.addSound (goodFX, "SFX");
		hookDownFXClip = sManager.addSound (hookDownFX, "SFX");
		hookUpFXClip = sManager.addSound (hookUpFX, "SFX");
		badFXClip = sManager.addSound (badFX, "SFX");

		// The circle animation plays only while the hook reels an item in.
		circleRotateAnimation.DOPause ();

		if (bursucRunSpeed > bursucTimer)
			bursucRunSpeed = bursucTimer;

		bursucInitialXCoord = bursuc.transform.position.x;

		StartCoroutine(putQ());

		hook.TriggerEntered += hook_TriggerEntered;

		bursuc.GetOrAddComponent<EduUtils.Events.ColliderEventSystem>().TriggerEntered += BursucTriggerEntered;
	}

	/// <summary>
	/// Sends bursuc across only if some item on screen shows a good letter; the tween ends in
	/// BursucRunCompleted.
	/// </summary>
	private void BursucRun()
	{

		GoldMinerItem targetItem = null;
		for (int i = 0; i < itemsOnScreen.Count; i++)
		{
			if (itemsOnScreen[i].letters.CurrentChild.name.Contains("good"))
			{
				targetItem = itemsOnScreen[i];
				break;
			}
		}

		if (targetItem != null)
		{
			bursuc.transform.DOMoveX(bursucRunXCoord, bursucRunSpeed).SetEase(Ease.Linear).OnComplete(BursucRunCompleted);	
		}
	}

	/// <summary>
	/// Puts bursuc back at its starting X, destroys the first carried child whose name contains
	/// marioneta, and then ends the level the same way GoodEffect_ParticleSystemDone does if no
	/// good item is left.
	/// </summary>
	private void BursucRunCompleted()
	{
		bursuc.transform.position = new Vector3(bursucInitialXCoord, bursuc.transform.position.y, 0);
		hasBursucAHuman = false;




		foreach (Transform child in bursuc.transform)
		{			
			if (child.name.Contains("marioneta"))
			{
				itemsOnScreen.Remove(child.gameObject.GetComponent<GoldMinerItem>());
				GameObject.Destroy(child.gameObject);

				if (!allGoodCollectected())
					break;

				Debug.Log("All good collected");
				if (asked < toAsk)
				{
					StartCoroutine(putQ());
				}
				else
				{
					Debug.Log("End game good!");
					canClick = false;
					die(1);
				}


				break;

			}
		}
	}

	void BursucTriggerEntered (ColliderEventSystem eventTarget, Collider2D other)
	{
		if (hasBursucAHuman)
			return;

		GoldMinerItem item = other.transform.parent.gameObject.GetComponent<GoldMinerItem>();		
		// The hook and any collider outside an item have no GoldMinerItem and are ignored, as is
		// the item hanging on the hook.
		if (item == null || item.transform.parent == hook.hookTarget)
			return;
					
		Debug.Log(item.letters.CurrentChild.name);

		if (!item.letters.CurrentChild.name.Contains("good") || other.name == "hook")
			return;

			
		// The item's collider is disabled and the item is parented to bursuc 2.2 units ahead, so
		// it travels along with the run.
		other.GetComponent<Collider2D>().enabled = false;		
		other.transform.parent.parent = bursuc.transform;
		other.transform.parent.localPosition = new Vector3(2.2f, 0, 0);
		hasBursucAHuman = true;
		Debug.Log("HUMAN GRABBED BY BURSUC!");
		sManager.Play(badFXClip);


		// A grab costs one life; when decreaseLifes returns 0, or no lives are left, every pending
		// invoke and coroutine stops and die(0) ends the game.
		if (lifeHUD._currentLifes > 0)
		{
			if (lifeHUD.decreaseLifes () == 0)
			{
				canClick = false;
				CancelInvoke();
				StopAllCoroutines ();
				Debug.Log("END GAME BAD");
				die(0);
			}
		}
		else
		{				
			canClick = false;
			CancelInvoke();
			StopAllCoroutines ();
			Debug.Log("END GAME BAD");
			die(0);
		}				
	}


	/// <summary>
	/// Contacts reflect the last physics step, which is why positionItem waits for FixedUpdate
	/// before calling this.
	/// </summary>
	private bool isOverlapping(Collider2D itemCollider)
	{
		foreach (var item in itemsOnScreen)
		{
			if (item.sprites.CurrentChild.GetComponent<Collider2D>().IsTouching(itemCollider))
				return true;
		}
		return false;
	}

	/// <summary>
	/// Catches an item only during a shot: the item is attached to hookTarget and shrunk to 0.75
	/// scale, and the hook switches to reeling in with clicks blocked.
	/// </summary>
	void hook_TriggerEntered (ColliderEventSystem trigger, Collider2D other)
	{
		if (hook.isShooting) {
			GoldMinerItem item = other.gameObject.GetComponent<GoldMinerItem> ();			
			if (item == null) {
				// collided with the boarders, apparently the sprites which is the parent are calling the compoennt itself
				item = other.gameObject.GetComponentInParent<GoldMinerItem> ();
			}

			if (item != null) {
				item.transform.DOScale (Vector3.one * .75f, fadeDuration).SetEase (Ease.Linear);

				item.transform.parent = hook.hookTarget;
				item.transform.localPosition		= Vector3.zero;
				item.transform.localEulerAngles 	= Vector3.zero;				

				hook.isShooting = false;
				hook.isComingBack = true;
				circleRotateAnimation.DOPlay();

				currentPlayingHookUpSound = sManager.Play(hookUpFXClip);
				canClick = false;

				// hibrid
				if (!item.sprites.startRandom)
				{
					item.sprites.setCurrentChildIndex(1);
				}				
			}
		}
	}

	private IEnumerator putQ()
	{
		CancelInvoke();
		// Restarting the repeating invoke here keeps a single bursuc schedule for each level.
		InvokeRepeating("BursucRun", bursucTimer, bursucTimer);
		
		blackScreen.gameObject.SetActive(true);
		canClick = false;

		// The first level starts under an already opaque screen; later levels reset the hook and
		// fade to opaque over 0.5 s before the old items are destroyed.
		if (firstLoad == true)
		{
			firstLoad = false;				
			blackScreen.color = new Color(1, 1, 1, 1);
		}
		else
		{			
			
			hook.ResetHook();
			blackScreen.DOColor(new Color(1, 1, 1, 1), 0.5f).SetEase(Ease.Linear);
			yield return new WaitForSeconds(0.5f);
		}

		if (itemsOnScreen != null)
		{
			foreach (var item in itemsOnScreen)
			{
				Destroy(item.gameObject);
			}
		}

		itemsOnScreen = new List<GoldMinerItem>();

		int totalGoods = 0;
		for (int i = 0; i < itemsToGenPerLevel; i++) 
		{
			canPlaceNext = true;

			// Every item is a clone of goodItems[0]; only the chosen letter makes it good or bad.
			var tempItem = Instantiate(goodItems[0]);			

			// random if the item is a good or bad one
			if (Random.value < 0.5f)
			{
				// Good items take letter index 0 or 1, because Random.Range with int arguments
				// excludes the upper bound.
				tempItem.letters.setCurrentChildIndex(Random.Range(0, 2));	
				tempItem.good = true;
				totalGoods++;
			}
			else
			{
				// rand all bad items
				if (rndLetter == null)				
					rndLetter = new Randomizer(2, tempItem.letters.children.Length - 1);
					
				// Bad letters come from index 2 upward through rndLetter, which is created once
				// and reset when it has no numbers left.
				if (!rndLetter.randomRule.hasNumbersLeft())
					rndLetter.randomRule.Reset();
				
				tempItem.letters.setCurrentChildIndex(rndLetter.getRandom());
				tempItem.good = false;
			}

			var sprites = tempItem.gameObject.GetComponent<ObjectSequence>();


			// With a fixed sprite the item is placed at once; positionItem clears canPlaceNext
			// before its first yield, so the wait loop below holds until placement ends. With a
			// random sprite, placement waits for the CurrentChildChanged event.
			if (sprites.startRandom == false)
			{				
				StartCoroutine(positionItem(tempItem, sprites.CurrentChild.GetComponent<Collider2D>()));		
				itemsOnScreen.Add(tempItem);			
			}
			else
			{
				sprites.CurrentChildChanged += itemSprites_CurrentChildChanged;
				canPlaceNext = false;
			}

			// Waiting one frame at a time keeps placement sequential, so each new item is checked
			// against the items already placed.
			while (!canPlaceNext)
			{
				yield return new WaitForEndOfFrame();
			}
		}

		
		// totalGoods counts the good items only: a level with fewer than two is regenerated.
		// Regenerating skips asked++, so such a level is not counted.
		if (totalGoods < 2)
			StartCoroutine(putQ());
		else
		{
			// Fade out, then enable clicking and the hook swing, and count this level in asked.
			blackScreen.DOColor(new Color(1, 1, 1, 0), 0.5f).SetEase(Ease.Linear);
			yield return new WaitForSeconds(0.5f);
			blackScreen.gameObject.SetActive(false);
			canClick = true;
			hook.isRotating = true;
			asked++;
			
		}
	}

	/// <summary>
	/// Places an item once its random sprite has been chosen; the chosen sprite's collider is the
	/// one checked for overlaps.
	/// </summary>
	private void itemSprites_CurrentChildChanged(EduUtils.Visual.ObjectSequence sprite, uint index)
	{
		var item = sprite.GetComponentInParent<GoldMinerItem>();
		StartCoroutine(positionItem(item, sprite.CurrentChild.GetComponent<Collider2D>()));	
		itemsOnScreen.Add(item);
	}


	/// <summary>
	/// Retries random spots between lowerLimit and upperLimit until a spot is within
	/// hook.maxHookDistance, does not touch badZone and does not touch another item; overlaps being
	/// true means the spot is accepted.
	/// </summary>
	private IEnumerator positionItem(GoldMinerItem item, Collider2D itemCollider)
	{
		canPlaceNext = false;
		bool overlaps = false;

		while (overlaps == false)
		{
			overlaps = true;
			
			Vector3 _position = new Vector3(Random.Range(lowerLimit.position.x, upperLimit.position.x), 
											Random.Range(lowerLimit.position.y, upperLimit.position.y));
			item.transform.position = _position;

			// Is the item too far away?
			if (Vector3.Distance(_position, hook.transform.position) > hook.maxHookDistance)
			{
				// Spots that are too far away are retried in the same frame, without yielding.
				overlaps = false;
				continue;
			}
			

			// Waiting one physics step lets IsTouching see the new position.
			yield return new WaitForFixedUpdate();

			// Is the item touching the untouchable(rocks)?
			if (itemCollider.IsTouching(badZone))
			{
				overlaps = false;
				continue;
			}
			
			// Is the item overlapping another item?
			overlaps = !isOverlapping(itemCollider);
		}

		canPlaceNext = true;
	}

	private void Update()
	{

		if (canClick)
		{
			if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0))
			{
				hook.isRotating = false;
				hook.isShooting = true;
				sManager.Play(hookDownFXClip);
			}
		}

		//checkingg
		if (hook.hookTarget.childCount > 0 && !hook.isComingBack)
		{
			// An item is judged once it sits on hookTarget and reeling has stopped, because
			// doComeBack clears isComingBack without resuming the swing.
			GoldMinerItem item = hook.hookTarget.GetChild(0).gameObject.GetComponent<GoldMinerItem>();
			if (item.letters.CurrentChild.name.Contains("good"))
			{
				circleRotateAnimation.DOPause();
				Debug.Log("good item collected");
				sManager.Play(goodFXClip);

				// interupt hook sound					
				if (currentPlayingHookUpSound != null && currentPlayingHookUpSound.isPlaying)
				{					
					currentPlayingHookUpSound.Stop();
					currentPlayingHookUpSound = null;
				}

				// On the good path the hook resumes only in GoodEffect_ParticleSystemDone, after
				// the effect ends.
				var effect = Instantiate(goodEffectPrefab);
				effect.ParticleSystemDone += GoodEffect_ParticleSystemDone;
			}
			else
			{
				Debug.Log("Bad item collected!");
				sManager.Play(badFXClip);

				// A bad item costs a life and can end the game as a bursuc grab does; otherwise
				// the hook swings again.
				if (lifeHUD._currentLifes > 0)
				{
					if (lifeHUD.decreaseLifes () == 0)
					{						
						canClick = false;
						CancelInvoke();
						StopAllCoroutines ();
						Debug.Log("END GAME BAD");
						die(0);
						return;
					}
				}
				else
				{				
					canClick = false;
					CancelInvoke();
					StopAllCoroutines ();
					Debug.Log("END GAME BAD");
					die(0);
					return;
				}

				// interupt hook sound
				if (currentPlayingHookUpSound != null && currentPlayingHookUpSound.isPlaying)
				{
					currentPlayingHookUpSound.Stop();
					currentPlayingHookUpSound = null;
				}

				hook.isRotating = true;
				canClick = true;
			}

			// The item leaves the list before the effect finishes, so allGoodCollectected no
			// longer counts it.
			itemsOnScreen.Remove(item);
			Destroy(item.gameObject);
		}
	}

	private void GoodEffect_ParticleSystemDone(ParticleSystemEvent target)
	{
		// If the level is over, the next level starts while asked is below toAsk and die(1) ends
		// the game otherwise; if not, the hook resumes.
		if (allGoodCollectected())
		{
			Debug.Log("All good collected");
			if (asked < toAsk)
			{
				StartCoroutine(putQ());
			}
			else
			{
				Debug.Log("End game good!");
				canClick = false;
				die(1);
			}
		}
		else
		{
			hook.isRotating = true;
			canClick = true;
		}	
	}
	
	/// <summary>
	/// Returns true for an empty list or when no item has good set; for example, three items that
	/// all have good false give true.
	/// </summary>
	private bool allGoodCollectected()
	{
		if (itemsOnScreen.Count == 0)
		{
			return true;
		}

		foreach (GoldMinerItem item in itemsOnScreen)
		{
			if (item.good)
				return false;
		}
		
		return true;
	}
}
