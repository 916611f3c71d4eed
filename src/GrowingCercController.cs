/*
 * Gives a circle a Rigidbody2D and passes explosion pushes from BombController on to it; Start has
 * to run before ReceiveExplosion, which uses that body.
 */
using UnityEngine;
using EduUtils.GameUtil;

public class GrowingCercController : MonoBehaviour
{
    private Rigidbody2D rBody2D;
    // Start is called before the first frame update
    void Start()
    {
        rBody2D = gameObject.GetOrAddComponent<Rigidbody2D>();    
    }

    public void ReceiveExplosion(float explosionForce, Vector3 explosionPosition, float explosionRadius)
    {
        rBody2D.AddExplosionForce(explosionForce,explosionPosition,explosionRadius);        
    }
}
