/*
 * Plays a squash-and-recover animation whenever something enters this object's collider. The arcs
 * scale to zero height while the top wood moves to yToCompress, then both return over the same
 * time.
 */
using DG.Tweening;
using EduUtils.Events;
using UnityEngine;

public class TrambulinaController : MonoBehaviour
{
    public Transform topWood;
    public Transform[] arcs;

    public float yToCompress = -0.1f;
    public float compressTime = 0.1f;

    private float initialTopWoodYCoord;
    private bool isCompressing;
    private void Start()
    {
        // Original height that the top wood returns to.
        initialTopWoodYCoord = topWood.localPosition.y;
        gameObject.GetOrAddComponent<ColliderEventSystem>().ColliderEntered += TopWoodColliderEntered;
    }

    private void TopWoodColliderEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Hits are ignored for the full two compressTime spans of the animation.
        if(!isCompressing)
        {
            isCompressing = true;

            foreach (Transform arc in arcs)
            {
                arc.DOScaleY(0,compressTime).SetEase(Ease.Linear);
            }
            
            topWood.DOLocalMoveY(yToCompress, compressTime).SetEase(Ease.Linear);

            foreach (Transform arc in arcs)
            {
                // Delayed by compressTime so the restore starts only after the compression ends.
                arc.DOScaleY(1,compressTime).SetEase(Ease.Linear).SetDelay(compressTime);
            }
            
            topWood.DOLocalMoveY(initialTopWoodYCoord, compressTime).SetEase(Ease.Linear).SetDelay(compressTime)
                .OnComplete( () =>
                {
                    // Reopens the trampoline once the top wood is back in place.
                    isCompressing = false;
                });
        }
        
    }
}
