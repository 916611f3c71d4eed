/*
 * While shown, stretches this arrow toward the mouse each frame by setting its y scale to the
 * world distance to the cursor, and eases its rotation toward the cursor.
 */
using UnityEngine;

public class ArrowController : MonoBehaviour
{
    public GameObject arrowHeadObject;
    public float speed = 0.1f;
    public bool isShowing;
    public float mouseDistance;
    public float angle;

    Transform thisTransform;
    Vector3 mousePos;

    void Start()
    {
        thisTransform = transform;
    }

    #region Arrow Show/Hide

    public void ShowArrow()
    {
        gameObject.SetActive(true);
        arrowHeadObject.SetActive(true);
        isShowing = true;
    }

    public void HideArrow()
    {
        gameObject.SetActive(false);
        arrowHeadObject.SetActive(false);
        isShowing = false;
    }

    #endregion


    #region Rotate

    void Update()
    {
        if (isShowing)
        {
            mousePos = Input.mousePosition;
            mousePos = Camera.main.ScreenToWorldPoint(mousePos);
            mousePos.z = 0;
            mouseDistance = Vector3.Distance(thisTransform.position, mousePos);

            thisTransform.localScale = new Vector3(1, mouseDistance, 1);

            Vector3 dif = mousePos - thisTransform.position;
            // The 90-degree offset maps a cursor straight below to angle 0, one to the right to 90
            // and one straight above to 180.
            angle = Mathf.Atan2(dif.y, dif.x) * Mathf.Rad2Deg + 90.0f;

            Quaternion rot = Quaternion.AngleAxis(angle, Vector3.forward);
            // Each frame turns only deltaTime times speed of the way, which is about 0.17 percent
            // at 60 fps with speed 0.1.
            thisTransform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime * speed);


        }
    }

    #endregion
}
