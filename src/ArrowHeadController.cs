/*
 * Pins the arrow head each frame to endPos's position and to the parent arrow's rotation.
 */
using UnityEngine;

public class ArrowHeadController : MonoBehaviour
{
    public Transform parentTransform;
    public Transform endPos;

    Transform thisTransform;

    void Start()
    {
        thisTransform = transform;
    }

    void Update()
    {
        thisTransform.position = endPos.position;
        thisTransform.rotation = parentTransform.rotation;
    }

}
