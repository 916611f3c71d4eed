/*
 * A Rigidbody2D flyer that the player keeps aloft by clicking, each click adding upward force
 * unless the pointer is over a GameCloseButton. Entering a trigger or falling below y -6.5 costs a
 * life. Touching a line pauses the background and freezes physics while tweens bring the stork
 * (first line) or the frog (any other) to swallow the flyer, and a timed Invoke of ResetFly then
 * puts it back at its start. isPaused blocks input during that sequence, isDead stops both Update
 * and ResetFly, and doneGame flies the winning path and ends with die(1).
 */
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using UnityEngine;

public class BirdieControler : MainGameScript
{
    public LifeHUD lifeHUD;

    public float forceToAdd = 2f;

    public AudioClip goodFxSound;      
    public AudioClip badFxSound;
    public AudioClip eatenFxSound;

    Rigidbody2D body;

    public Animator thisAnimator;

    public GameObject badEffectPrefab;

    public GameObject[] lines;

    public DOTweenAnimation bgMoveAnimation;

    public Transform storkTransform;
    public Transform[] storkMouthTransforms;
    public Transform storkDownPosition;

    public Transform frogTransform;
    public Animator frogAnimator;
    public Transform frogUpPosition;

    public float storkAndFrogMoveSpeed = 0.5f;

    public Vector3[] wayGridPoints = new Vector3[4]
    {
        new Vector3(0.08757383f, 0.03206266f, 0),
        new Vector3(5.230169f, 1.263003f, 0),
        new Vector3(7.992946f, 3.998425f, 0),
        new Vector3(9.552136f, 7.609184f, 0)
    };

    public bool isPaused = false;
    bool isDead = false;

    /// <summary>
    /// Captured in Awake so the stork and frog can return to their resting height, and the flyer to
    /// its start, after each eating sequence.
    /// </summary>
    float storkInitialYCoord;
    float frogInitialYCoord;
    Vector3 flyInitialPosition;

    SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;
    SoundClip eatenFXClip;

	private void Awake()
	{
        body = GetComponent<Rigidbody2D>();

        foreach (GameObject o in lines)
        {
            // Every line reports collisions to LineColliderEntered, which tells the lines apart by
            // their index in this array.
            o.GetOrAddComponent<ColliderEventSystem>().ColliderEntered += LineColliderEntered;
        }

        storkInitialYCoord = storkTransform.position.y;
        frogInitialYCoord = frogTransform.position.y;
        flyInitialPosition = transform.position;
	}

    private void LineColliderEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        isPaused = true;
        bgMoveAnimation.DOPause();
        // Kinematic so gravity and click forces no longer move the body while tweens carry it to
        // the mouth.
        body.isKinematic = true;
        // Index 0 is the stork line; any other line, or an object not in the array (-1), takes the
        // frog branch.
        if(System.Array.IndexOf(lines, eventTarget.gameObject) == 0)
        {
            // Delays stack into one timeline; with storkAndFrogMoveSpeed 0.5 the stork descends
            // over 0–0.5 s, the beak opens 0.5–0.8, the flyer shrinks into it 0.8–1.1, the beak
            // closes 1.1–1.4 and the stork rises 1.4–1.9.
            storkTransform.DOMoveY(storkDownPosition.position.y, storkAndFrogMoveSpeed).SetEase(Ease.Linear);
            storkMouthTransforms[0].DORotate(new Vector3(0f, 0f, -30f), 0.3f).SetEase(Ease.Linear).SetDelay(storkAndFrogMoveSpeed);
            storkMouthTransforms[1].DORotate(new Vector3(0f, 0f, 30f), 0.3f).SetEase(Ease.Linear).SetDelay(storkAndFrogMoveSpeed);
            transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.Linear).SetDelay(storkAndFrogMoveSpeed + 0.3f);
            transform.DOMove(new Vector3(storkDownPosition.position.x, storkDownPosition.position.y - 0.5f, 0f), 0.3f).SetEase(Ease.Linear).SetDelay(storkAndFrogMoveSpeed + 0.3f).OnComplete(() => 
            {
                gameObject.SetActive(false);
                sManager.Play(eatenFXClip);

                // A life is only taken once the flyer has vanished; at zero, KillAll stops the
                // remaining stork tweens and isDead makes the pending ResetFly return early.
                if (lifeHUD.decreaseLifes() == 0)
                {
                    isDead = true;
                    DOTween.KillAll();
                    body.isKinematic = true;
                    die(0);
                    Debug.Log("end game bad");
                }
            });

            storkMouthTransforms[0].DORotate(new Vector3(0f, 0f, 0f), 0.3f).SetEase(Ease.Linear).SetDelay(storkAndFrogMoveSpeed + 0.6f);
            storkMouthTransforms[1].DORotate(new Vector3(0f, 0f, 0f), 0.3f).SetEase(Ease.Linear).SetDelay(storkAndFrogMoveSpeed + 0.6f);
            storkTransform.DOMoveY(storkInitialYCoord, storkAndFrogMoveSpeed).SetEase(Ease.Linear).SetDelay(storkAndFrogMoveSpeed + 0.9f);

            // Fires as the stork finishes rising: 2 × 0.5 + 0.9 = 1.9 s at the default speed.
            Invoke("ResetFly", 2 * storkAndFrogMoveSpeed + 0.9f);
        } else
        {
            // Frog timeline at speed 0.5: it rises over 0–0.5 s and then plays its eating
            // animation, the flyer shrinks into it 0.85–1.15, the frog sinks 1.45–1.95, and
            // ResetFly runs at 1.95.
            frogTransform.DOMoveY(frogUpPosition.position.y, storkAndFrogMoveSpeed).SetEase(Ease.Linear).OnComplete(() =>
            {
                frogAnimator.Play("eating_chameleon", 0);
            });
            transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.Linear).SetDelay(storkAndFrogMoveSpeed + 0.35f);
            transform.DOMove(new Vector3(frogUpPosition.position.x, frogUpPosition.position.y - 0.5f, 0f), 0.3f).SetEase(Ease.Linear).SetDelay(storkAndFrogMoveSpeed + 0.35f).OnComplete(() =>
            {
                gameObject.SetActive(false);
                sManager.Play(eatenFXClip);

                if (lifeHUD.decreaseLifes() == 0)
                {
                    isDead = true;
                    DOTween.KillAll();
                    body.isKinematic = true;
                    die(0);
                    Debug.Log("end game bad");
                }
            });

            frogTransform.DOMoveY(frogInitialYCoord, storkAndFrogMoveSpeed).SetEase(Ease.Linear).SetDelay(storkAndFrogMoveSpeed + 0.95f);

            Invoke("ResetFly", 2 * storkAndFrogMoveSpeed + 0.95f);
        }
    }

    void ResetFly()
    {
        if (isDead)
        {
            return;
        }

        transform.localScale = Vector3.one;
        transform.position = flyInitialPosition;
        gameObject.SetActive(true);
        bgMoveAnimation.DOPlay();
        // Leftover velocity is cleared before physics is switched back on, so the flyer restarts
        // from rest.
        body.velocity = Vector2.zero;
        body.isKinematic = false;
        isPaused = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFxSound);
        badFXClip = sManager.addSound(badFxSound);
        eatenFXClip = sManager.addSound(eatenFxSound);
    }

    bool checkHit(RaycastHit2D hit)
    {
        if (hit.collider != null)
        {
            return true;
        }
        return false;
    }

    // Update is called once per frame
    void Update()
    {
        if(isDead)
        {
            return;
        }

        if(isPaused)
        {
            return;
        }

        // Below -6.5 the flyer counts as fallen: it loses a life and is put back at y -0.02 with
        // zero velocity, keeping its x.
        if(transform.position.y < -6.5f)
        {
            if (lifeHUD.decreaseLifes() == 0)
            {
                isDead = true;
                DOTween.KillAll();
                body.isKinematic = true;
                die(0);
                Debug.Log("end game bad");
            }

            transform.position = new Vector3(transform.position.x, -0.02f, transform.position.z);
            gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }

        if (Input.GetMouseButtonDown(0))
        {
            // The click sound plays before the close-button check, so it is heard even when no
            // force is added.
            sManager.Play(goodFXClip);

            Vector3 mousePosition = EDUCam.Instance.mousePosition;
            Ray ray = Camera.main.ScreenPointToRay(mousePosition); // Calculate ray from mouse pointer
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction); // Cast ray to find if we hit something

            if ((checkHit(hit))&&(hit.collider.gameObject.GetComponent<GameCloseButton>() != null))
            {
                return; // Mouse over the exit button, so do nothing.
            }

            body.AddForce(new Vector2(0, forceToAdd));
        }
    }

	/// <summary>
	/// Any trigger the flyer enters is treated as an obstacle: the bad effect spawns at its
	/// position, it is destroyed, and one life is taken.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D other)
	{
        sManager.Play(badFXClip);
        Instantiate(badEffectPrefab, other.transform.position, Quaternion.identity);
        Destroy(other.gameObject);
        if (lifeHUD.decreaseLifes() == 0)
        {
            isDead = true;
            DOTween.KillAll();
            body.isKinematic = true;
            die(0);
            Debug.Log("end game bad");
        }
    }

    public void doneGame()
	{
        body.isKinematic = true;
        Debug.Log("End game no hit start anim");
        thisAnimator.Play("landing_carabus", 0);
        // The body is frozen above so physics does not fight the two-second Catmull-Rom tween
        // through wayGridPoints; on completion endGameGoodDoneAnim calls die(1).
        transform.DOPath(wayGridPoints, 2f, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.Linear).OnComplete(endGameGoodDoneAnim);
    }

    void endGameGoodDoneAnim()
	{
        Debug.Log("End game good");
        die(1);
    }
}
