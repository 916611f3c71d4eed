using UnityEngine;
using EduUtils.Interface;
using EduUtils.Native;
using DG.Tweening;
using EduUtils.Sound;
using EduUtils.Interface.Navigation;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.GameUtil;

/// <summary>
/// The cotroller for the lifting out mini game
/// </summary>
public class FlyingMouseGame : MainGameScript {
    /// <summary>
    /// Flying-mouse game: launch the mouse, collect good eggs for lifts, and spend lifts to stay in
    /// the air until endX.
    /// </summary>
    public float mouseLaunchForce = 1000;
    public float mouseMinY = -3.5f;
    public float mouseFlyZRotation = -60;

	public AudioClip clickFX;
	public AudioClip collectFX;
	public AudioClip badFX;
	public float jumpMaxForce = 15;
    private bool aiming = true;

	[ReadOnly]
	public bool done = false;//when to stop the game and display the next one
    public Rigidbody2D mouse;
    public Transform arrow;
    /// <summary>
    /// Active arrows count from the front; the count is the number of active arrows before the
    /// first inactive one.
    /// </summary>
    public GameObject[] liftArrows;//the number of play and count lifes
	public ObjectSequence[] liftEggs;
    public FollowerCam followerCam;

    public float startX;
    public float endX;
    public Transform greenBar;
	private bool isBad = false;
	private Randomizer rndLiftEgg;//just randomize inside the lift object sequence with offsets

	private SoundManager sManager;
	private SoundClip clickFXClip;
	private SoundClip badFXClip;
	private SoundClip collectFXClip;

    // Use this for initialization
    void Start () {
		SoundManager.reset ();
		sManager = SoundManager.getInstance ();
		clickFXClip=sManager.addSound (clickFX, "SFX");
		badFXClip=sManager.addSound (badFX, "SFX");
		collectFXClip = sManager.addSound (collectFX, "SFX");
		//stup lift items
		rndLiftEgg = new Randomizer (2, liftEggs [0].children.Length - 1, false);
		foreach (ObjectSequence os in liftEggs) {
			// About 70% of sequences show one of the first two children; the rest draw from the
			// later ones, starting over when the pool runs out.
			if (UnityEngine.Random.value < 0.7f) {
				os.setCurrentChildIndex (UnityEngine.Random.Range (0, 2));//very high probability of picking two egg types
			} else {
				if (!rndLiftEgg.randomRule.hasNumbersLeft ()) {
					rndLiftEgg.randomRule.Reset ();
				}
				os.setCurrentChildIndex (rndLiftEgg.getRandom (false));
			}
		}
		mouse.gameObject.AddComponent<ColliderEventSystem> ().TriggerEntered += liftArrowHit;


    }

	/// <summary>
	/// An callback function that is called from the collider event system.
	/// We use the colider for collideing with the lift arrow so that the mouse can be lifted out
	/// </summary>
	/// <param name="eventTarget">Event target.</param>
	/// <param name="other">Event collider.</param>
	void liftArrowHit(ColliderEventSystem eventTarget,Collider2D other){
		//try to activate an lift arrow
		if (other.name.StartsWith ("Ou")) {
			// A child whose name contains "good" adds one lift; any other egg only plays the bad
			// sound. Both are removed.
			if (other.gameObject.GetComponent<ObjectSequence> ().CurrentChild.name.Contains ("good")) {
				Debug.Log ("Collect lift egg");
				Destroy (other.gameObject);//not even an animation
				sManager.Play (collectFXClip);

				int currentCount = getLiftArrowCount ();
				setLiftArrowCount (currentCount + 1);
			} else {
				Debug.Log ("Bad egg");
				sManager.Play (badFXClip);
				Destroy (other.gameObject);//not even an animation		
			}
		}
	}

	/// <summary>
	/// The game is over, stop the mouse and end the game
	/// </summary>
	public void EndGame(){
		Debug.Log ("end game good!");
		// Stops the mouse and turns off physics so it stays where it finished.
		mouse.velocity = Vector2.zero;
		mouse.isKinematic = true;
		die (1);
	}


    // Update is called once per frame
    void Update () {
		if (done) {
			return;
		}

        //adjust progress bar
        float minX = -0.1214519f;
        // The bar's x scale grows with the distance flown: 470 units past minX gives a scale of 1.
        greenBar.transform.localScale = new Vector3((mouse.transform.position.x - minX) / 470, 1, 1);
        
        // Reaching endX wins, and done keeps this from running again.
        if (mouse.transform.position.x >= endX) {
			done = true;
            EndGame();
            return;
        }

        // Until the first press nothing else runs; the press turns on physics, unparents the
        // mouse, starts the camera and launches along the arrow.
        if (aiming) {
            //let the player determine the initial launch direction
			if (Input.GetMouseButtonDown (0)) {
                
				aiming = false;//start game
                
                mouse.isKinematic = false;//activate mouse physics
				mouse.transform.parent = null;//changegrouping
                followerCam.enabled = true;//enable camera follow
				// Launches from the arrow toward its first child, which sets the direction.
				Geom.launchObj (mouse.gameObject, arrow.position, arrow.GetChild (0).position, mouseLaunchForce);//activate launch
				mouse.transform.DORotate (new Vector3(0,0,mouseFlyZRotation), 1.5f,DG.Tweening.RotateMode.Fast).SetEase(Ease.Linear);//activate tween that holds the angle for the mouse flight
                
                return;

            } else {
                return;
            }
        }

		bool closeToGround = false;

		//check for lift up 
		if (Input.GetMouseButtonDown (0) && getLiftArrowCount () > 0) {//activate lifting arrows
			
			int currentCount = getLiftArrowCount ()-1;
			if (currentCount < 0) {
				done = true;
                Destroy(mouse.gameObject);//destroy mouse gameobject
                Debug.Log("END GAME BAD");
                die(0);//game over and start next mini game
                return;
			}

			setLiftArrowCount (currentCount);
			addJump ();//add physical jump
		}

        //set speed between intervalls
        if (mouse.velocity.x != 11)
        {
            Vector2 speed = mouse.velocity;
            speed.x = 11;
            mouse.velocity = speed;
        }
        
		

		// Below mouseMinY the mouse is pushed up with 1.25 times the usual force and loses one
		// lift; isBad keeps this to once per fall.
		if (mouse.transform.position.y < mouseMinY && !closeToGround && !isBad) {//in ground!
		
			addJump (jumpMaxForce * 1.25f);

            isBad = true;//set state dirty
            Debug.Log("plane fallen, take lifes here!");


            //UI: take a life
            sManager.Play (badFXClip);

            // With no lift left, hitting the ground ends the game as a loss.
            int currentCounts = getLiftArrowCount()-1;

            if (currentCounts < 0)
            {
                done = true;
                Destroy(mouse.gameObject);//destroy mouse gameobject
                Debug.Log("END GAME BAD");
                die(0);//game over and start next mini game
                return;
            }

            setLiftArrowCount(currentCounts);

        }


		// Rising back above mouseMinY allows the next ground hit to count again.
		if (mouse.transform.position.y > mouseMinY && isBad) {//over ground
            //reset dirty state			
			isBad = false;
		}
        

	}

	/// <summary>
	/// a special event that may be fired from an particle system event listener
	/// </summary>
	/// <param name="target">Target.</param>
	private void badEffectDone(ParticleSystemEvent target){
		//load next level (it is the same as this level)
		Navigator.getInstance().LoadLevel(Navigator.getInstance().currentScene);
	}
    
    /// <summary>
    /// calculate the current life/lift arrow count
    /// </summary>
    /// <returns>The lift arrow count.</returns>
    private int getLiftArrowCount()
    {
        int count = 0;
        for (int i = 0; i < liftArrows.Length; i++)
        {

            if (liftArrows[i].activeSelf)
            {
                count++;
            }
            else
            {
                return count;
            }
        }
        return count;
    }

	private void setLiftArrowCount(int count){
		// The count is clamped to 0..liftArrows.Length before the arrows are lit from the front.
		if (count < 0) {
			count = 0;
		}
		if (count > liftArrows.Length) {
			count = liftArrows.Length;
		}

		for (int i = 0; i < liftArrows.Length; i++) {
			if (i < count) {
				liftArrows [i].SetActive (true);
			} else {
				liftArrows [i].SetActive (false);
			}
		}
	}

	/// <summary>
	/// When there is an jump force event just take the current fall momentum and push/satindown the mouse with sam delta of speed
	/// </summary>
	void addJump(float overwrideForce = 0)
	{
		// Turns the current vertical speed into the force that would cancel it in one physics
		// step, so the jump pushes by the difference.
		float velocity = mouse.velocity.y / Time.fixedDeltaTime * mouse.mass;
		float force = jumpMaxForce;
		if (overwrideForce != 0) {
			force = overwrideForce;
		}
        // No force is added when the mouse already rises faster than the jump would give; with
        // force 15 and a value of 20, nothing happens.
        if (force - velocity > 0){
			sManager.Play (clickFXClip);
            mouse.AddForce(new Vector2(0,force-velocity));
        }
	}

}
