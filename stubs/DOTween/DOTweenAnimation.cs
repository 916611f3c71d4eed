// Replacement for DOTween (DG.Tweening): DOTweenAnimation, the component that builds a tween from its fields (Move, Rotate).
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
    public enum DOTweenAnimationType { Move, Rotate }

    /// <summary>
    /// Tweens its own transform as set in the scene. The tween is built in Start (so fields set right
    /// after AddComponent count), with target = this GameObject (transform.DOKill() misses it), the id,
    /// paused unless autoPlay, and onComplete invoked at its end. DOPlay/DOPause called before Start
    /// decide whether it starts playing.
    /// </summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public DOTweenAnimationType animationType;
        public Vector3 endValueV3;
        public float duration = 1f;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;
        public string id = "";
        public bool autoPlay = true;
        public UnityEvent onComplete = new UnityEvent();

        Tween tween;
        bool? playRequested;

        void Start()
        {
            tween = animationType == DOTweenAnimationType.Rotate
                ? transform.DORotate(endValueV3, duration, RotateMode.FastBeyond360)
                : transform.DOMove(endValueV3, duration);
            tween.SetEase(easeType).SetDelay(delay).SetLoops(loops, loopType).OnComplete(() => onComplete.Invoke());
            tween.target = gameObject;
            tween.id = string.IsNullOrEmpty(id) ? null : id;
            tween.playing = playRequested ?? autoPlay;
        }

        public void DOPlay()
        {
            playRequested = true;
            if (tween != null)
            {
                tween.playing = true;
            }
        }

        public void DOPause()
        {
            playRequested = false;
            if (tween != null)
            {
                tween.playing = false;
            }
        }
    }
}
