/*
 * Slides the camera and a toggle button between two horizontal states with DOTween when the button
 * is clicked. A click flips CurrentState, whose setter calls enforceState. That method sets
 * isAnimating and tweens the camera to stateXPositions and the button to moverPositions, both
 * indexed by the enum value, so each array needs at least two entries. It also mirrors the button
 * and stops its looping wobble. When the camera tween completes, isAnimating is cleared and the
 * wobble restarts, so clicks during the move are ignored.
 */
using DG.Tweening;
using EduUtils.Events;
using UnityEngine;

public class AbecedarInterfaceMover : MonoBehaviour
{
    public enum InterfaceState
    {
        DEFAULT, RIGHT
    }
    public Transform moveButton;
    public Transform mainCamera;
    public Vector3[] moverPositions;
    public float[] stateXPositions;
    // starting pos
    InterfaceState currentState = InterfaceState.DEFAULT;

    /* serialize fields for debug purpose */
    public float transitionSpeed =3f;
    [SerializeField, ReadOnly]
    bool isAnimating;
    Tweener punchTween;

    public bool IsAnimating => isAnimating;
    public InterfaceState CurrentState
    {
        get => currentState;

        set
        {
            if(currentState != value)
            {
                if (!isAnimating)
                {
                    currentState = value;
                    enforceState();
                }else
                {
                    // Assigning the same state is a no-op, but assigning a different state while a
                    // move is running throws.
                    throw new System.Exception("Propert cannot be changed while animating!");
                }
            }
        }
    }


    private void Start()
    {
        moveButton.gameObject.AddComponent<MouseEventSystem>().MouseEvent += doMoveClick;
        doPunch();
    }

    private void doPunch()
    {
       // Endless yoyo of a 10-degree punch around Z; it is kept in punchTween so enforceState can
       // kill it before moving.
       punchTween = moveButton.DOPunchRotation(new Vector3(0, 0, 10), 2f, 10, 1).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }

    private void doMoveClick(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.CLICK)
        {
            if(!isAnimating )
            {
                CurrentState = CurrentState == InterfaceState.DEFAULT ? InterfaceState.RIGHT : InterfaceState.DEFAULT;
            }
        }
    }

    void enforceState( )
    {
        // we need to enforce the transition
        isAnimating = true;
        mainCamera.DOMoveX(stateXPositions[(int)currentState], transitionSpeed).SetEase(Ease.OutExpo)
            .OnComplete(()=> 
            {

                isAnimating = false;
                doPunch();
            });

        moveButton.DOMove(moverPositions[(int)currentState], transitionSpeed).SetEase(Ease.OutExpo);
        // X scale becomes -1 in RIGHT and 1 in DEFAULT, mirroring the button over half a second.
        moveButton.DOScaleX(currentState == InterfaceState.DEFAULT ? 1 : -1, 0.5f).SetEase(Ease.OutBounce);

        // Kill(true) completes the punch before killing it, and the rotation is then zeroed so the
        // button travels without a leftover tilt.
        punchTween.Kill(true);
        moveButton.transform.eulerAngles = Vector3.zero;
    }
}
