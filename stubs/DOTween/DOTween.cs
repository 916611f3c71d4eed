// Replacement for DOTween (DG.Tweening): the static DOTween class (To, Kill, KillAll, TweensById, IsTweening) and its hidden driver.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Keeps the live tweens. The first tween creates a hidden "[DOTween]" object (DontDestroyOnLoad)
    /// whose Update advances every tween by Time.deltaTime. A tween created during a frame (or between
    /// frames) advances from the next frame on, whatever the script order: that frame's deltaTime had
    /// passed before it existed.
    /// When the driver is destroyed (Player.Reset) all tweens are dropped; the next tween makes a new one.
    /// </summary>
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenDriver driver;

        internal static void Add(Tween t)
        {
            if (driver == null)
            {
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<DOTweenDriver>();
            }
            tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        internal static void Update(float dt)
        {
            // Callbacks may add, kill or destroy; work on a snapshot and skip what got killed.
            foreach (Tween t in tweens.ToArray())
            {
                t.Advance(dt);
            }
        }

        internal static void DriverDestroyed(DOTweenDriver d)
        {
            if (ReferenceEquals(d, driver))
            {
                driver = null;
                foreach (Tween t in tweens)
                {
                    t.killed = true;
                }
                tweens.Clear();
            }
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(null, duration, () => from = getter(), t => setter(from * (1f - t) + endValue * t));
        }

        static bool Matches(Tween t, object targetOrId)
        {
            return !t.killed && targetOrId != null && (Equals(t.target, targetOrId) || Equals(t.id, targetOrId));
        }

        /// <summary>Kills the tweens with this target or id.</summary>
        public static void Kill(object targetOrId, bool complete = false)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (Matches(t, targetOrId))
                {
                    t.Kill(complete);
                }
            }
        }

        public static void KillAll(bool complete = false)
        {
            foreach (Tween t in tweens.ToArray())
            {
                t.Kill(complete);
            }
        }

        /// <summary>The live tweens with this id, in creation order; null when there is none.</summary>
        public static List<Tween> TweensById(object id)
        {
            List<Tween> found = tweens.FindAll(t => !t.killed && id != null && Equals(t.id, id));
            return found.Count > 0 ? found : null;
        }

        /// <summary>True while a live tween (paused ones too) has this target or id.</summary>
        public static bool IsTweening(object targetOrId)
        {
            return tweens.Exists(t => Matches(t, targetOrId) && !t.TargetDestroyed);
        }
    }

    /// <summary>The hidden object that advances the tweens each frame.</summary>
    public sealed class DOTweenDriver : MonoBehaviour
    {
        void Update()
        {
            DOTween.Update(Time.deltaTime);
        }

        void OnDestroy()
        {
            DOTween.DriverDestroyed(this);
        }
    }
}
