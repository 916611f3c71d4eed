/*
 * Turns the cannon toward the mouse every frame. On a left click, it fires a bullet prefab from
 * the spawn point toward the launch grid point, plays the level manager's boom sound and calls
 * DecreaseNumber. Firing then stays blocked for cooldown seconds.
 */
using EduUtils.Visual;
using UnityEngine;

public class CanonController : MonoBehaviour
{
    public ShootOwlsLevelManager mainScript; // include sound manager
    
    public float launchForce = 100;
    public float cooldown = 1;
    public GameObject bulletPrefab;
    public Transform bulletSpawnPosition;
    public Transform launchGridPoint;
    
    public bool canClick;

    private Transform thisTransform;
    private Vector3 mousePos;
    private float cooldownTimer = 0;
    private void Start()
    {
        thisTransform = transform;
        canClick = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Counts the cooldown down per frame and reopens firing when it crosses zero.
        if (cooldownTimer > 0)
        {
            cooldownTimer -= Time.deltaTime;

            if (cooldownTimer <= 0)
            {
                canClick = true;
            }
        }

        mousePos = Input.mousePosition;
        mousePos = Camera.main.ScreenToWorldPoint(mousePos);
        // Flattened to z 0 so the 2D look-at stays in the game plane.
        mousePos.z = 0;

        thisTransform.LookAt2D( mousePos);
        
        // Aiming runs before this check, so the cannon keeps tracking the mouse during cooldown.
        if(!canClick)
            return;
        if (Input.GetMouseButtonDown(0))
        {
            mainScript.sManager.Play(mainScript.boomFXClip);
            GameObject tmpBullet = Instantiate(bulletPrefab, bulletSpawnPosition.position, Quaternion.identity); 
            tmpBullet.transform.parent = thisTransform.parent;
            Geom.launchObj(tmpBullet, bulletSpawnPosition.position, launchGridPoint.position,launchForce);
            canClick = false;
            cooldownTimer = cooldown;
            
            mainScript.DecreaseNumber();
        }
    }
}
