using UnityEngine;

/// <summary>
/// Keeps this segment exactly followDistance away from its target, along the line joining them.
/// </summary>
public class TailController : MonoBehaviour
{
    public Transform followTarget;
    public float followDistance = 0.75f;

    Vector3 toFollow;
    Transform thisTransform;

    // Start is called before the first frame update
    void Start()
    {
        thisTransform = transform;
    }

    // Update is called once per frame
    void Update()
    {
        toFollow = followTarget.position - thisTransform.position;
        // If the segment sits exactly on its target, the direction is zero and the segment moves
        // onto the target.
        thisTransform.position = followTarget.position - toFollow.normalized * followDistance;
    }
}
