// Stand-in for DOTween (Demigiant DG.Tweening): the DOTween manager and DOVirtual.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
    /// <summary>Holds the active tweens and runs them once a frame.</summary>
    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        /// <summary>Tweens a float through a getter and a setter.</summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new Tweener(null, duration, () =>
            {
                float start = getter();
                return t => setter(start + (endValue - start) * t);
            });
        }

        /// <summary>Kills every tween whose target or id is the given object.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active && (Equals(t.target, targetOrId) || Equals(t.id, targetOrId)))
                {
                    t.Kill(complete);
                    count++;
                }
            }
            return count;
        }

        /// <summary>Kills every tween.</summary>
        public static int KillAll(bool complete = false)
        {
            Tween[] all = tweens.ToArray();
            foreach (Tween t in all)
            {
                t.Kill(complete);
            }
            tweens.Clear();
            return all.Length;
        }

        /// <summary>Runs one frame of every playing tween (called by the frame loop).</summary>
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || !t.playing)
                {
                    continue;
                }
                if (t.target is UnityEngine.Object unityTarget && unityTarget == null)
                {
                    t.Kill();
                    continue;
                }
                try
                {
                    t.Advance(t.isIndependentUpdate ? unscaledDeltaTime : deltaTime);
                }
                catch (Exception e)
                {
                    // Safe mode: a failing tween is killed and reported, the others go on.
                    UnityEngine.Debug.LogWarning("DOTween: a tween was killed after an error: " + e);
                    t.Kill();
                }
            }
        }
    }

    /// <summary>Tweens that drive no object: a value handed to a callback, or a delayed call.</summary>
    public static class DOVirtual
    {
        /// <summary>Tweens a float from one value to another, passing it to the callback each update.</summary>
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            return new Tweener(null, duration, () => t => onVirtualUpdate(from + (to - from) * t));
        }

        /// <summary>Calls the callback after a delay (unscaled time unless ignoreTimeScale is false).</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            Tweener t = new Tweener(null, delay, null);
            t.ease = Ease.Linear;
            t.isIndependentUpdate = ignoreTimeScale;
            t.onStepComplete = callback;
            return t;
        }
    }
}
