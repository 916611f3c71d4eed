/*
 * Destroys its own GameObject liveTime seconds after Start, through Invoke.
 */
using UnityEngine;

public class BulletController : MonoBehaviour
{
    public float liveTime = 5;

    private void Start()
    {
        Invoke("KillBullet",liveTime);
    }
    
    private void KillBullet()
    {
        Destroy(gameObject);
    }
}
