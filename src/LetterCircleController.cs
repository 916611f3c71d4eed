/*
 * Destroys this circle once it falls below world y -7.
 */
using UnityEngine;



public class LetterCircleController : MonoBehaviour
{
    Transform thisTransform;

    void Start()
    {
        thisTransform = transform;
    }

    void Update()
    {
        if(thisTransform.position.y < -7)
        {
            Destroy(gameObject);
        }
    }
}
