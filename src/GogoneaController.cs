/*
 * Drives the gogonea. Pressing on it shows the aiming arrow; releasing the left mouse button
 * anywhere hides the arrow and launches the gogonea toward the arrow head with a force scaled by
 * the cursor distance. A buburuza resets it to its start position, and a hole deactivates it and
 * ends the level. Sounds are sent as index 0 for bad, 1 for good and 2 for push.
 */
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public class GogoneaController : MonoBehaviour
{
    public GogoneaGolf mainScript;

    public Transform arrowTransform;
    public Transform arrowHeadTransform;
    public ArrowController arrowController;

    public Rigidbody2D thisRigidbody2D;

    public float launchForce = 10;

    

    bool isArrowShowing = false;
    Transform thisTransform;

    public bool canClick;

    Vector3 initialPos;

    #region Monobehaviour API

    void Start()
    {
        thisTransform = transform;
        initialPos = thisTransform.position;

        gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += GogoneaClicked;
        gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += GogoneaTriggerEntered;

        canClick = true;
    }

    #endregion

    #region Trigger

    void GogoneaTriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.name.Contains("buburuza"))
        {
            canClick = false;
            Debug.Log("BUG HIT");
            // In GogoneaGolfLevelManager, index 0 also takes a life and may end the game.
            mainScript.MakeSound(0);
            Destroy(other.gameObject);
            ResetGogonea();
        }
        else if (other.name.Contains("hole"))
        {
            canClick = false;
            gameObject.SetActive(false);
            Debug.Log("GOGONEA IN HOLE, CHANGE LEVEL");
            mainScript.MakeSound(1);
            mainScript.EndLevel();
        }
    }

    #endregion

    #region Reset

    void ResetGogonea()
    {
        // Velocity, spin and rotation are all cleared, so the next shot starts from rest at the
        // position saved in Start.
        thisRigidbody2D.velocity = Vector3.zero;
        thisRigidbody2D.angularVelocity = 0;
        thisTransform.rotation = Quaternion.identity;
        thisTransform.position = initialPos;

        canClick = true;
        
    }

    #endregion




    void GogoneaClicked(GameObject target, MouseEventType type)
    {
        if (!canClick)
        {
            return;
        }

        if (type == MouseEventType.DOWN)
        {
            if (!isArrowShowing)
            {
                isArrowShowing = true;
                arrowTransform.position = thisTransform.position;
                arrowController.ShowArrow();
            }
            
        }
        

        

       
    }

    #region Update

    void Update()
    {

        if (!canClick)
        {
            return;
        }

        // The arrow is re-centred on the gogonea every frame. The release is read from Input
        // rather than from the mouse event, so it counts wherever the cursor is.
        if (isArrowShowing)
        {
            arrowTransform.position = thisTransform.position;

            if (Input.GetMouseButtonUp(0))
            {
                mainScript.MakeSound(2);
                isArrowShowing = false;
                arrowController.HideArrow();

                float mouseDistance = arrowController.mouseDistance;

                // Capping at 6 means that, with launchForce 10, a pull of 8 units gives force 60,
                // the same as a pull of 6.
                if (mouseDistance > 6)
                {
                    mouseDistance = 6;
                }
                Geom.launchObj(gameObject, thisTransform.position, arrowHeadTransform.position, launchForce * mouseDistance);
            }
        }
    }

    #endregion
}
