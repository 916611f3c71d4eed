/*
 * Keeps this object at the x offset from motoTransform measured at Start; for example, moto at 5
 * and this object at 2 keeps it 3 behind. Its y and z are left as they are.
 */
using UnityEngine;

public class GoatFollower : MonoBehaviour
{
    public Transform motoTransform;

    private Transform thisTransform;
    private float distanceBetweenMotoAndThis;

    void Start()
    {
        thisTransform = transform;
        distanceBetweenMotoAndThis = motoTransform.position.x - thisTransform.position.x;
    }

    void Update()
    {
        thisTransform.position = new Vector3(motoTransform.position.x - distanceBetweenMotoAndThis, thisTransform.position.y, thisTransform.position.z);
    }
}
