/*
 * Controls one owl. Each collider whose name contains "bomba" is destroyed and counted as a hit.
 * Hits below numberOfTimeItCanBeShoot make the owl shake and flap. The last allowed hit sends it
 * flying up off-screen, after which it reports to ShootOwls.OwlOutOfScreen, which reads beenShoot
 * from every owl to decide whether the level is done.
 */
using DG.Tweening;
using EduUtils;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public class OwlController : MonoBehaviour
{
    public ShootOwls mainscript;
    
    public int numberOfTimeItCanBeShoot = 2;
    public float outOfScreenYCoord = 5;
    public float flyAwaySpeed = 2;
    public ObjectSequence thisSpriteSequence;
    public float shakePositionPower = 0.1f;
    public float shakeRotationPower = 20;
    
    public int beenShoot = 0;
    
    private Transform leftWing;
    private Transform rightWing;
    private void Start()
    {
        gameObject.GetOrAddComponent<ColliderEventSystem>().ColliderEntered += OwlColliderEntered;
        // Wings are the first two children of whichever sprite child is current when Start runs.
        leftWing = thisSpriteSequence.CurrentChild.transform.GetChild(0);
        rightWing = thisSpriteSequence.CurrentChild.transform.GetChild(1);
    }

    private void OwlColliderEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        if(!other.name.Contains("bomba"))
            return;
        
        Destroy(other.gameObject);
        beenShoot++;
        
        // Example with a limit of 2: the first hit shakes the owl, the second sends it away.
        if(beenShoot < numberOfTimeItCanBeShoot)
            GettingShoot();
        else
            FlyAway();
    }

    public void GettingShoot()
    {
        transform.DOShakePosition(1, shakePositionPower).SetEase(Ease.Linear);
        transform.DOShakeRotation(1, shakeRotationPower,10, 90, true).SetEase(Ease.Linear);
        
        
        leftWing.DORotate(new Vector3(0, 0, -30), 0.1f).SetEase(Ease.Linear).SetLoops(5,LoopType.Yoyo);
        // Five 0.1-second yoyo loops flap the wings; only the right wing's completion resets both.
        rightWing.DORotate(new Vector3(0, 0, 30), 0.1f).SetEase(Ease.Linear).SetLoops(5,LoopType.Yoyo)
            .OnComplete(ResetWings);
        
        
    }

    private void ResetWings()
    {
        leftWing.localRotation = Quaternion.identity;
        rightWing.localRotation = Quaternion.identity;
    }
    
    public void FlyAway()
    {
        // Unsubscribing and disabling the collider stops further bullets from counting as hits.
        gameObject.GetOrAddComponent<ColliderEventSystem>().ColliderEntered -= OwlColliderEntered;
        gameObject.GetComponent<PolygonCollider2D>().enabled = false;
        transform.DOMoveY(outOfScreenYCoord, flyAwaySpeed).SetEase(Ease.InQuad).OnComplete(KillOwl);
        // Endless flapping, stopped by DOKill in KillOwl.
        leftWing.DORotate(new Vector3(0, 0, -90), 0.1f).SetEase(Ease.Linear).SetLoops(-1,LoopType.Yoyo);
        rightWing.DORotate(new Vector3(0, 0, 90), 0.1f).SetEase(Ease.Linear).SetLoops(-1,LoopType.Yoyo);
    }

    private void KillOwl()
    {
        leftWing.DOKill();
        rightWing.DOKill();
        mainscript.OwlOutOfScreen();
    }

    
}
