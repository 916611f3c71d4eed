// Replacement for DOTween (DG.Tweening): the DO* shortcuts on Transform and SpriteRenderer, DOKill, and the tween settings.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Shortcuts. Each tween's target is the component it is called on (Transform or SpriteRenderer),
    /// so DOKill/DOTween.Kill on that component find it. Single-axis tweens write only their axis.
    /// End values are written exactly; shakes and punches end where they began.
    /// </summary>
    public static class ShortcutExtensions
    {
        static float F(float a, float b, float t)
        {
            return a * (1f - t) + b * t;
        }

        static Vector3 V(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(F(a.x, b.x, t), F(a.y, b.y, t), F(a.z, b.z, t));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            // The snapping argument is ignored in this stub, here and in the other move shortcuts,
            // unlike DOTween, which rounds the tweened values to whole numbers when snapping is
            // true.
            return new Tweener(target, duration, () => from = target.position, t => target.position = V(from, endValue, t));
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.position.x, t =>
            {
                Vector3 p = target.position;
                p.x = F(from, endValue, t);
                target.position = p;
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.position.y, t =>
            {
                Vector3 p = target.position;
                p.y = F(from, endValue, t);
                target.position = p;
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(target, duration, () => from = target.localPosition, t => target.localPosition = V(from, endValue, t));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.localPosition.y, t =>
            {
                Vector3 p = target.localPosition;
                p.y = F(from, endValue, t);
                target.localPosition = p;
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(target, duration, () => from = target.localScale, t => target.localScale = V(from, endValue, t));
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.localScale.x, t =>
            {
                Vector3 s = target.localScale;
                s.x = F(from, endValue, t);
                target.localScale = s;
            });
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.localScale.y, t =>
            {
                Vector3 s = target.localScale;
                s.y = F(from, endValue, t);
                target.localScale = s;
            });
        }

        /// <summary>World rotation to Euler angles: Fast turns each axis the short way, FastBeyond360 the literal way.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = Vector3.zero;
            Vector3 to = endValue;
            return new Tweener(target, duration, () =>
            {
                from = target.eulerAngles;
                if (mode == RotateMode.Fast)
                {
                    to = new Vector3(from.x + Shortest(endValue.x - from.x), from.y + Shortest(endValue.y - from.y), from.z + Shortest(endValue.z - from.z));
                }
            }, t => target.eulerAngles = V(from, to, t));
        }

        static float Shortest(float delta)
        {
            delta %= 360f;
            if (delta > 180f)
            {
                delta -= 360f;
            }
            else if (delta <= -180f)
            {
                delta += 360f;
            }
            return delta;
        }

        /// <summary>Swings the local rotation by punch, vibrato half-swings fading out; elasticity scales the back-swings.</summary>
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            return Wobble(target, duration, true, t =>
            {
                float s = (float)Math.Sin(Math.PI * vibrato * t);
                return punch * ((1f - t) * (s < 0f ? s * elasticity : s));
            });
        }

        /// <summary>Shakes the local position (float strength: x and y, this being 2D); vibrato oscillations.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength)
        {
            return DOShakePosition(target, duration, new Vector3(strength, strength, 0f), 10, 90f, false, true);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            // Randomness and snapping are ignored in this stub: the offset is a fixed sine along
            // strength, so the same call always shakes the same way, unlike DOTween, whose shakes
            // pick random directions.
            return Wobble(target, duration, false, t => Shake(strength, vibrato, fadeOut, t));
        }

        /// <summary>Shakes the local rotation (float strength: around z, this being 2D).</summary>
        public static Tweener DOShakeRotation(this Transform target, float duration, float strength, int vibrato, float randomness, bool fadeOut)
        {
            return DOShakeRotation(target, duration, new Vector3(0f, 0f, strength), vibrato, randomness, fadeOut);
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut)
        {
            // Randomness is ignored here as well, so the rotation shake always follows the same
            // sine, unlike DOTween's random shake.
            return Wobble(target, duration, true, t => Shake(strength, vibrato, fadeOut, t));
        }

        static Vector3 Shake(Vector3 strength, int vibrato, bool fadeOut, float t)
        {
            float s = (float)Math.Sin(2.0 * Math.PI * vibrato * t);
            return strength * ((fadeOut ? 1f - t : 1f) * s);
        }

        /// <summary>Offsets local position or rotation from its start value; at 0 and 1 the start is restored exactly.</summary>
        static Tweener Wobble(Transform target, float duration, bool rotation, Func<float, Vector3> offset)
        {
            Vector3 pos = Vector3.zero;
            Vector3 euler = Vector3.zero;
            Quaternion rot = Quaternion.identity;
            return new Tweener(target, duration, () =>
            {
                pos = target.localPosition;
                rot = target.localRotation;
                euler = target.localEulerAngles;
            }, t =>
            {
                bool rest = t <= 0f || t >= 1f;
                if (rotation)
                {
                    if (rest)
                    {
                        target.localRotation = rot;
                    }
                    else
                    {
                        target.localEulerAngles = euler + offset(t);
                    }
                }
                else
                {
                    target.localPosition = rest ? pos : pos + offset(t);
                }
            });
        }

        /// <summary>Moves from the current position through the waypoints at even speed, on Catmull-Rom curves.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution = 10)
        {
            List<Vector3> line = new List<Vector3>();
            List<float> lengths = new List<float>();
            return new Tweener(target, duration, () =>
            {
                List<Vector3> p = new List<Vector3>();
                p.Add(target.position);
                p.AddRange(path);
                line.Clear();
                line.Add(p[0]);
                int steps = Math.Max(1, resolution);
                for (int i = 0; i + 1 < p.Count; i++)
                {
                    Vector3 a = p[Math.Max(0, i - 1)], b = p[i], c = p[i + 1], d = p[Math.Min(p.Count - 1, i + 2)];
                    for (int k = 1; k <= steps; k++)
                    {
                        line.Add(k == steps ? c : CatmullRom(a, b, c, d, (float)k / steps));
                    }
                }
                lengths.Clear();
                lengths.Add(0f);
                for (int i = 1; i < line.Count; i++)
                {
                    lengths.Add(lengths[i - 1] + (line[i] - line[i - 1]).magnitude);
                }
            }, t =>
            {
                float total = lengths[lengths.Count - 1];
                if (t >= 1f || total <= 0f)
                {
                    target.position = t >= 1f ? line[line.Count - 1] : line[0];
                    return;
                }
                float at = Math.Max(0f, t) * total;
                int i = 1;
                while (i < line.Count - 1 && lengths[i] < at)
                {
                    i++;
                }
                float seg = lengths[i] - lengths[i - 1];
                target.position = V(line[i - 1], line[i], seg > 0f ? (at - lengths[i - 1]) / seg : 1f);
            });
        }

        static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float s)
        {
            float s2 = s * s, s3 = s2 * s;
            return 0.5f * (2f * p1 + (p2 - p0) * s + (2f * p0 - 5f * p1 + 4f * p2 - p3) * s2 + (3f * p1 - p0 - 3f * p2 + p3) * s3);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            Color from = Color.white;
            return new Tweener(target, duration, () => from = target.color, t =>
                target.color = new Color(F(from.r, endValue.r, t), F(from.g, endValue.g, t), F(from.b, endValue.b, t), F(from.a, endValue.a, t)));
        }

        /// <summary>Tweens only the alpha of the color.</summary>
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            float from = 1f;
            return new Tweener(target, duration, () => from = target.color.a, t =>
            {
                Color c = target.color;
                c.a = F(from, endValue, t);
                target.color = c;
            });
        }

        /// <summary>Kills the tweens whose target is this component; complete = jump to the end and fire OnComplete.</summary>
        public static void DOKill(this Component target, bool complete = false)
        {
            DOTween.Kill(target, complete);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>loops -1 = forever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops < 0 ? -1 : Math.Max(1, loops);
            t.loopType = loopType;
            return t;
        }

        /// <summary>Sets (replaces) the callback fired once when the tween completes.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
