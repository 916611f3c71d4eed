// Replacement for DOTween (DG.Tweening): DOTweenAnimation, the component that builds a tween from its fields (Move, LocalMove, Rotate).
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
    public enum DOTweenAnimationType { Move, LocalMove, Rotate }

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
        public bool isRelative;
        public RotateMode optionalRotationMode = RotateMode.Fast;
        public float duration = 1f;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;
        public string id = "";
        public bool autoPlay = true;
        public bool autoKill = true;
        public UnityEvent onComplete = new UnityEvent();

        /// <summary>The built tween (null before Start).</summary>
        public Tween tween { get; private set; }

        bool? playRequested;

        void Start()
        {
            Transform tr = transform;
            Vector3 from = Vector3.zero, to = endValueV3;
            Tweener t;
            if (animationType == DOTweenAnimationType.Rotate)
            {
                t = ShortcutExtensions.Rotate(gameObject, tr, endValueV3, duration, optionalRotationMode, isRelative);
            }
            else
            {
                bool local = animationType == DOTweenAnimationType.LocalMove;
                t = new Tweener(gameObject, duration, () =>
                {
                    from = local ? tr.localPosition : tr.position;
                    to = isRelative ? from + endValueV3 : endValueV3;
                }, k =>
                {
                    Vector3 p = new Vector3(from.x * (1f - k) + to.x * k, from.y * (1f - k) + to.y * k, from.z * (1f - k) + to.z * k);
                    if (local)
                    {
                        tr.localPosition = p;
                    }
                    else
                    {
                        tr.position = p;
                    }
                });
            }
            t.SetEase(easeType).SetDelay(delay).SetLoops(loops, loopType).OnComplete(() =>
            {
                if (onComplete != null)
                {
                    onComplete.Invoke();
                }
            });
            t.id = string.IsNullOrEmpty(id) ? null : id;
            t.autoKill = autoKill;
            t.playing = playRequested ?? autoPlay;
            tween = t;
        }

        public void DOPlay()
        {
            playRequested = true;
            if (tween != null)
            {
                tween.Play();
            }
        }

        public void DOPause()
        {
            playRequested = false;
            if (tween != null)
            {
                tween.Pause();
            }
        }
    }
}
