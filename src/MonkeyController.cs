/*
 * Drives a rope-swinging monkey through the isHolding, isJumping and isFalling flags plus isDead.
 * A click or Space while holding detaches the monkey and launches it with two impulses. Dropping
 * below changeToFallingAtYcoord switches it to the falling frame, and touching a "liana" trigger
 * from a different rope re-parents it to that segment as a kinematic body. Falling below
 * eatByCrocodileYCoord plays a crocodile tween chain that costs a life, then either calls die(0)
 * or floats the monkey off screen and resets it onto the first rope. "Banane_litere" triggers only
 * play good or bad feedback, and reaching a rope marked "end" calls die(1).
 */
using UnityEngine;
using EduUtils.Events;
using DG.Tweening;
using EduUtils.Visual;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.GameUtil;

public class MonkeyController : MainGameScript {
	public LifeHUD lifeHUD;

	public float jumpUpForce = 7f;
	public float jumpRightForce = 2f;

	public float changeToFallingAtYcoord = 2.84f;
	public float eatByCrocodileYCoord = -2.24f;
	public float crocodileMoveYCoord = -3f;
	public float crocodileMoveSpeed = .3f;

	public AudioClip goodFX;
	public AudioClip badFX;
	public AudioClip clickFX;

	public ParticleSystemCleaner goodEffectPrefab;

	public float ghostMonkeyMoveSpeed = 2f;
	public float outOfscreenYCoord = 7f;

	public float mapEndX = 50f;

	public ObjectSequence thisSequence;
	public Rigidbody2D rigidBody2D;
	public Transform thisTransform;
	public PolygonCollider2D polygonCollider2D;

	public GameObject[] banane;
	public ObjectSequence[] bananeLitere;

	public Transform[] ropes;

	public Transform crocodileTransform;
	public Transform crocodileLeftJaw;
	public Transform crocodileRightJaw;

	public Transform firstRopeTransform;
	public Transform firstRopeGrabPosition;

	public Transform progressbarFill;
	public Transform cameraTransform;

	private bool isJumping = false;
	private bool isFalling = false;
	private bool isHolding = true;
	private bool isDead = false;

	private Transform parentTransform;

	private Quaternion crocodileLeftJawInitialRotation;
	private Quaternion crocodileRightJawInitialRotation;
	private float crocodileInitialYCoord;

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

		gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += MonkeyTriggerEntered;
		// The monkey starts as a child of a rope segment, so this holds the rope itself, which the
		// trigger handler uses to ignore the other segments of the rope being held.
		parentTransform = transform.parent.parent;
		// Saves the jaw rotations and the crocodile's height so that the end of the attack tween
		// can restore them.
		crocodileLeftJawInitialRotation = crocodileLeftJaw.rotation;
		crocodileRightJawInitialRotation = crocodileRightJaw.rotation;
		crocodileInitialYCoord = crocodileTransform.position.y;
		foreach (ObjectSequence bananaSequence in bananeLitere) {
			bananaSequence.setCurrentChildIndex(0);
		}
	}
	
	private void MonkeyTriggerEntered (ColliderEventSystem eventTarget, Collider2D other){
		if (other.name.Contains("Banane_litere") && !isDead)
			{
			// banane and bananeLitere are parallel arrays; an object missing from banane gives
			// index -1, and the lookup below then throws.
			int bananaIndex = System.Array.IndexOf(banane, other.gameObject);
			if (bananeLitere[bananaIndex].CurrentChildIndex == 0){
				Debug.Log("GOOD BANANA");
				sManager.Play(goodFXClip);
				Instantiate(goodEffectPrefab, other.transform.position, Quaternion.identity);
			}else{
				Debug.Log("BAD BANANA");
				sManager.Play(badFXClip);
			}
			Destroy(other.gameObject);
			}else{
			if (other.name.Contains("liana") && !isDead)
				{
				// Segments of the rope already held share this parent and are ignored; otherwise,
				// swinging through neighbouring segments would re-grab the same rope.
				if (other.transform.parent == parentTransform){
					return;
				}
				isJumping = false;
				// Zeroing motion and making the body kinematic lets the monkey hang on the segment
				// it is parented to.
				rigidBody2D.velocity = Vector2.zero;
				rigidBody2D.angularVelocity = 0f;
				thisTransform.parent = other.transform;
				parentTransform = other.transform.parent;
				rigidBody2D.isKinematic = true;
				thisSequence.setCurrentChildIndex(0);
				isHolding = true;

				// A rope counts as the end if either the touched segment or its parent has "end"
				// in its name.
				bool isEnd = other.name.Contains("end");
				if (isEnd == false)
					{
					if (other.transform.parent != null){
						isEnd = other.transform.parent.name.Contains("end");
						}
					}

				if (isEnd){
					Debug.Log("END GAME GOOD");
					isDead = true;
					foreach (Transform rope in ropes){
						// Stops the rope tweens so the ropes freeze once die(1) is called.
						rope.DOKill();
					}
					die(1);
				}
				}
			}
	}
	
	/// <summary>
	/// Runs when the ghost's rise completes; the body is still kinematic from the fall, so the
	/// monkey hangs at firstRopeGrabPosition, and clearing isDead re-enables Update.
	/// </summary>
	void ResetMonkey (){
		thisSequence.setCurrentChildIndex(0);
		thisTransform.parent = firstRopeTransform;
		parentTransform = firstRopeTransform.parent;
		thisTransform.localPosition = firstRopeGrabPosition.localPosition;
		thisTransform.rotation = firstRopeGrabPosition.rotation;
		polygonCollider2D.enabled = true;
		isHolding = true;
		isDead = false;
	}

	void Update () {
		// isDead blocks input and the state checks for the whole crocodile sequence and ghost
		// rise.
		if (isDead){
			return;
		}

		if (isFalling){
			if (thisTransform.position.y < eatByCrocodileYCoord){
				isFalling = false;
				isDead = true;
				rigidBody2D.isKinematic = true;
				rigidBody2D.velocity = Vector2.zero;
				rigidBody2D.angularVelocity = 0f;
				thisTransform.rotation = Quaternion.identity;
				// Places the crocodile half a unit left of the monkey before it rises.
				crocodileTransform.position = new Vector3(thisTransform.position.x-.5f, crocodileTransform.position.y, 0);
				crocodileTransform.DOMoveY(crocodileMoveYCoord, crocodileMoveSpeed).SetEase(Ease.InQuad);
				// With crocodileMoveSpeed 0.3, the crocodile rises over 0–0.3 s and the jaws close
				// over 0.3–0.6 s, after which a life is lost.
				crocodileLeftJaw.DORotate(Vector3.zero, crocodileMoveSpeed, RotateMode.Fast).SetEase(Ease.Linear).SetDelay(crocodileMoveSpeed);
				crocodileRightJaw.DORotate(Vector3.zero, crocodileMoveSpeed, RotateMode.Fast).SetEase(Ease.Linear).SetDelay(crocodileMoveSpeed).OnComplete(()=>{
					sManager.Play(badFXClip);
					if (lifeHUD.decreaseLifes() == 0){
						isDead = true;
						Debug.Log("END GAME BAD");
						die(0);
					}else{
						// Child 3 is shown and the collider is disabled so the rising monkey sets
						// off no triggers on its way to outOfscreenYCoord.
						thisSequence.setCurrentChildIndex(3);
						polygonCollider2D.enabled = false;
						thisTransform.DOMoveY(outOfscreenYCoord, ghostMonkeyMoveSpeed).SetEase(Ease.InQuad).OnComplete(ResetMonkey);
					}
				});
				// The crocodile sinks back from 0.6 s to 1.2 s (with 0.3), and only then are the
				// jaws reset, so they stay closed while it leaves.
				crocodileTransform.DOMoveY(crocodileInitialYCoord, crocodileMoveSpeed*2).SetEase(Ease.InQuad).SetDelay(crocodileMoveSpeed*2).OnComplete(()=>{
					crocodileLeftJaw.rotation = crocodileLeftJawInitialRotation;
					crocodileRightJaw.rotation = crocodileRightJawInitialRotation;
				});
			}
		}

		if (isHolding){
			if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0)){
				sManager.Play(clickFXClip);
				isHolding = false;
				isJumping = true;
				thisTransform.parent = null;
				thisSequence.setCurrentChildIndex(1);
				rigidBody2D.angularVelocity = 0f;
				thisTransform.rotation = Quaternion.identity;
				rigidBody2D.isKinematic = false;
				// The two impulses add to a single launch of (jumpRightForce, jumpUpForce), which
				// is (2, 7) with defaults.
				rigidBody2D.AddForce(Vector2.up*jumpUpForce, ForceMode2D.Impulse);
				rigidBody2D.AddForce(Vector2.right*jumpRightForce, ForceMode2D.Impulse);
			}
		}

		if (isJumping){
			// This check runs in the same frame as the launch, so a jump that starts below this
			// height switches to the falling frame at once.
			if (thisTransform.position.y < changeToFallingAtYcoord){
				isFalling = true;
				isJumping = false;
				thisSequence.setCurrentChildIndex(2);
			}
		}

		// The bar's y scale is the camera's x divided by mapEndX; for example, 25 / 50 gives 0.5,
		// and the value is not clamped.
		progressbarFill.localScale = new Vector3(1, cameraTransform.position.x/mapEndX, 1);
	}

}
