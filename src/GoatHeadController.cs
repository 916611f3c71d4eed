/*
 * Handles the goat's head hitting the ground during a ride. It stops the moto, plays the bad sound
 * and takes a life. At zero lives the game ends; otherwise, after one second, the moto is set
 * upright at the last waypoint it passed.
 */
using UnityEngine;
using EduUtils.Events;

public class GoatHeadController : MonoBehaviour
{
    public MotoGoat motoGoatScript;
    public Rigidbody2D motoRigidbody2D;
    public Transform[] wayGridPoints;


    Vector3[] wheelInitialPositions;

    int wayGridPointIndex;

    #region Monobehaviour API

    void Start()
    {
        gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += GoatHeadTriggerEntered;

    }

    #endregion

    #region Collider methods

    void GoatHeadTriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (motoGoatScript.canClick && other.tag == "ground")
        {
            // Clearing canClick at once blocks repeat hits and all moto input until the reset.
            motoGoatScript.canClick = false;
            Debug.Log("HEAD HIT GROUND");
            motoRigidbody2D.velocity = Vector2.zero;
            motoGoatScript.sManager.Play(motoGoatScript.badFXClip);

            if (motoGoatScript.lifeHUD.decreaseLifes() == 0)
            {
                CancelInvoke();
                motoGoatScript.canClick = false;
                Debug.Log("END GAME BAD");
                motoGoatScript.die(0);

            }
            else
            {
                Invoke("ResetMotoRotation", 1);
            }

        }
        else if (motoGoatScript.canClick && other.name.Contains("Waypoint"))
        {
            // The waypoint index is the number after the first underscore, so Waypoint_3 selects
            // wayGridPoints[3]. A name without a number there throws.
            wayGridPointIndex = int.Parse(other.name.Split('_')[1]);
        }

        
    }

    #endregion

    #region Reset method

    void ResetMotoRotation()
    {
        motoRigidbody2D.transform.rotation = Quaternion.identity;
        motoRigidbody2D.transform.position = wayGridPoints[wayGridPointIndex].position;
        motoGoatScript.canClick = true;
    }

    #endregion
}
