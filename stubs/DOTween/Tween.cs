// Replacement for DOTween (DG.Tweening): Tween and Tweener (timing, loops, eases, kill/complete), enums and delegates.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Linear, InQuad, OutQuad, InOutQuad, OutExpo, OutBounce }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360 }
    public enum PathType { CatmullRom }
    public enum PathMode { Full3D, TopDown2D }

    /// <summary>
    /// A running animation. Time runs only while playing: first the delay, then duration x loops
    /// (loops -1 = forever). The start values are captured when the delay ends; OnComplete fires
    /// once, from the update that reaches the end, after the end values are written.
    /// </summary>
    public abstract class Tween
    {
        internal object target;
        internal object id;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool playing = true;
        internal bool killed;
        internal bool started;
        internal double delayElapsed;
        internal double elapsed;
        internal int createdFrame = Time.frameCount;

        /// <summary>Captures the start values (at the end of the delay).</summary>
        internal Action startup;

        /// <summary>Writes the value for an eased fraction (0 = start, 1 = end).</summary>
        internal Action<float> apply;

        internal bool TargetDestroyed
        {
            get
            {
                UnityEngine.Object o = target as UnityEngine.Object;
                return target != null && o == null;
            }
        }

        public void Play()
        {
            playing = true;
        }

        /// <summary>Kills the tween; with complete, a finite tween first jumps to its end and fires OnComplete.</summary>
        public void Kill(bool complete)
        {
            if (killed)
            {
                return;
            }
            killed = true;
            DOTween.Remove(this);
            if (complete && loops >= 0 && !TargetDestroyed)
            {
                EnsureStarted();
                Finish();
            }
        }

        /// <summary>Jumps to a time (seconds after the delay); plays on only when andPlay.</summary>
        public void Goto(float to, bool andPlay)
        {
            if (killed || TargetDestroyed)
            {
                return;
            }
            EnsureStarted();
            playing = andPlay;
            elapsed = Math.Max(0f, to);
            if (loops >= 0 && elapsed >= (double)duration * loops)
            {
                Complete();
            }
            else
            {
                ApplyAt(elapsed);
            }
        }

        internal void EnsureStarted()
        {
            if (!started)
            {
                started = true;
                delayElapsed = delay;
                Run(startup);
            }
        }

        internal void Advance(float dt)
        {
            if (killed || !playing || createdFrame == Time.frameCount)
            {
                return;
            }
            if (TargetDestroyed)
            {
                killed = true;
                DOTween.Remove(this);
                return;
            }
            double step = dt;
            if (!started)
            {
                delayElapsed += step;
                if (delayElapsed < delay - Eps)
                {
                    return;
                }
                step = Math.Max(0.0, delayElapsed - delay);
                EnsureStarted();
            }
            elapsed += step;
            if (loops >= 0 && elapsed >= (double)duration * loops - Eps)
            {
                Complete();
            }
            else
            {
                ApplyAt(elapsed);
            }
        }

        const double Eps = 1e-5;

        void Complete()
        {
            killed = true;
            DOTween.Remove(this);
            Finish();
        }

        /// <summary>Writes the end values and fires OnComplete (once).</summary>
        void Finish()
        {
            elapsed = (double)duration * loops;
            bool backAtStart = loopType == LoopType.Yoyo && loops % 2 == 0;
            Run(() => apply(backAtStart ? 0f : 1f));
            if (onComplete != null)
            {
                Run(() => onComplete());
            }
        }

        void ApplyAt(double time)
        {
            float t = 1f;
            if (duration > 0f)
            {
                int loop = (int)Math.Floor(time / duration);
                t = (float)((time - (double)loop * duration) / duration);
                if (loopType == LoopType.Yoyo && loop % 2 == 1)
                {
                    t = 1f - t;
                }
            }
            float eased = Evaluate(ease, t);
            Run(() => apply(eased));
        }

        /// <summary>Runs a callback; an exception is logged and the other tweens go on.</summary>
        internal static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return t * (2f - t);
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.OutExpo:
                    return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case Ease.OutBounce:
                    return Bounce(t);
            }
            return t;
        }

        static float Bounce(float t)
        {
            const float k = 7.5625f;
            if (t < 1f / 2.75f)
            {
                return k * t * t;
            }
            if (t < 2f / 2.75f)
            {
                t -= 1.5f / 2.75f;
                return k * t * t + 0.75f;
            }
            if (t < 2.5f / 2.75f)
            {
                t -= 2.25f / 2.75f;
                return k * t * t + 0.9375f;
            }
            t -= 2.625f / 2.75f;
            return k * t * t + 0.984375f;
        }
    }

    /// <summary>A tween of one value, built from a start capture and a writer.</summary>
    public class Tweener : Tween
    {
        internal Tweener(object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
            DOTween.Add(this);
        }
    }
}
