/*
 * Runs the moto ride. While canClick is set, holding the left mouse button pushes the moto along
 * this object's right direction with motoForce every frame. Touching a cabbage plays the good
 * sound, spawns a particle effect and removes the cabbage. Reaching the right wall stops the moto
 * and its wheels and ends with die(1). GoatHeadController and MotoWheelController use the same
 * sManager, clips and canClick.
 */
using UnityEngine;
using EduUtils.Sound;
using EduUtils.Interface;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.GameUtil;

public class MotoGoat : MainGameScript
{
    public float motoForce = 10;
    public LifeHUD lifeHUD;

    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;

    /// <summary>
    /// This is public so GoatHeadController and MotoWheelController can play sounds through it, and
    /// it is filled in Start rather than in the inspector.
    /// </summary>
    [HideInInspector]
    public SoundManager sManager;

    SoundClip goodFXClip;

    [HideInInspector]
    public SoundClip badFXClip;

    [HideInInspector]
    public SoundClip clickFXClip;

    public ParticleSystemCleaner goodEffectPrefab;

    public Rigidbody2D motoRigidbody2D;
    public Rigidbody2D[] wheelRigidBodies;

    public bool canClick;

    

    #region Monobehaviour API

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += GoatTriggerEntered;
        putQ();
    }

    void GoatTriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.name.Contains("rightWall"))
        {
            canClick = false;
            motoRigidbody2D.velocity = Vector2.zero;
            foreach(Rigidbody2D rb in wheelRigidBodies)
            {
                rb.velocity = Vector2.zero;
            }
            Debug.Log("END GAME GOOD");
            die(1);
        }
        else if (other.name.Contains("cabbage"))
        {
            sManager.Play(goodFXClip); 
            Instantiate(goodEffectPrefab, other.transform.position, Quaternion.identity);
            Destroy(other.gameObject);
        }
    }

    #endregion

    #region putQ

    void putQ()
    {
        canClick = true;
    }

    #endregion

    #region Update

    void Update()
    {
        if (canClick)
        {
            if (Input.GetMouseButton(0))
            {
                // ForceMode2D.Force applies motoForce every frame, so speed keeps building the
                // longer the button is held.
                motoRigidbody2D.AddForce( transform.right * motoForce,  ForceMode2D.Force);
            }
        }
        
    }

    #endregion
}
