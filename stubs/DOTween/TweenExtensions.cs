// Stand-in for DOTween (Demigiant DG.Tweening): tween settings and control extensions.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Chained settings for a tween (ease, delay, loops, update mode, callbacks).</summary>
    public static class TweenSettingsExtensions
    {
        /// <summary>Sets the ease.</summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null)
            {
                t.ease = ease;
                t.easeCurve = null;
            }
            return t;
        }

        /// <summary>Uses a curve as the ease.</summary>
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            if (t != null)
            {
                t.easeCurve = animCurve;
            }
            return t;
        }

        /// <summary>Waits this long before starting.</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t.started)
            {
                t.delay = delay;
            }
            return t;
        }

        /// <summary>Sets the loop count (-1 is infinite) and how loops repeat.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t != null && !t.started)
            {
                t.loops = loops == 0 ? 1 : loops;
                t.loopType = loopType;
            }
            return t;
        }

        /// <summary>True runs the tween on unscaled time.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null)
            {
                t.isIndependentUpdate = isIndependentUpdate;
            }
            return t;
        }

        /// <summary>Whether the tween is killed when it completes.</summary>
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            if (t != null)
            {
                t.autoKill = autoKillOnCompletion;
            }
            return t;
        }

        /// <summary>Sets the id that DOTween.Kill finds the tween by.</summary>
        public static T SetId<T>(this T t, object objectId) where T : Tween
        {
            if (t != null)
            {
                t.id = objectId;
            }
            return t;
        }

        /// <summary>Makes a path tween look ahead along its path (lookAhead is a fraction of the path).</summary>
        public static Tweener SetLookAt(this Tweener t, float lookAhead)
        {
            if (t != null)
            {
                t.lookAhead = lookAhead < 0.0001f ? 0.0001f : lookAhead;
            }
            return t;
        }

        /// <summary>Called when the tween starts, after its delay.</summary>
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onStart = action;
            }
            return t;
        }

        /// <summary>Called each time the tween updates.</summary>
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onUpdate = action;
            }
            return t;
        }

        /// <summary>Called at the end of each loop.</summary>
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onStepComplete = action;
            }
            return t;
        }

        /// <summary>Called when the tween reaches its end.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onComplete = action;
            }
            return t;
        }

        /// <summary>Called when the tween is killed.</summary>
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onKill = action;
            }
            return t;
        }
    }

    /// <summary>Control of a tween (kill, complete, play, pause, rewind) and its state.</summary>
    public static class TweenExtensions
    {
        /// <summary>Kills the tween, first completing it if asked.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active)
            {
                return;
            }
            if (complete)
            {
                t.Complete();
                if (!t.active)
                {
                    return;
                }
            }
            t.active = false;
            t.playing = false;
            DOTween.Remove(t);
            t.onKill?.Invoke();
        }

        /// <summary>Sends the tween to its end (not for infinite loops).</summary>
        public static void Complete(this Tween t)
        {
            if (t == null || !t.active || t.loops < 0)
            {
                return;
            }
            t.elapsedDelay = t.delay;
            t.Start();
            t.isBackwards = false;
            t.Goto(t.FullDuration);
        }

        /// <summary>Plays the tween in its current direction.</summary>
        public static Tween Play(this Tween t)
        {
            if (t != null && t.active)
            {
                t.playing = !t.completed || t.isBackwards;
            }
            return t;
        }

        /// <summary>Pauses the tween.</summary>
        public static Tween Pause(this Tween t)
        {
            if (t != null && t.active)
            {
                t.playing = false;
            }
            return t;
        }

        /// <summary>Plays the tween forward.</summary>
        public static void PlayForward(this Tween t)
        {
            if (t != null && t.active)
            {
                t.isBackwards = false;
                t.playing = !t.completed;
            }
        }

        /// <summary>Plays the tween backwards toward its start.</summary>
        public static void PlayBackwards(this Tween t)
        {
            if (t != null && t.active)
            {
                t.isBackwards = true;
                t.completed = false;
                t.playing = t.position > 0f;
            }
        }

        /// <summary>Sends the tween back to its start and pauses it.</summary>
        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.active)
            {
                return;
            }
            t.playing = false;
            t.completed = false;
            t.isBackwards = false;
            t.position = 0f;
            if (includeDelay)
            {
                t.elapsedDelay = 0f;
            }
            if (t.started)
            {
                t.ApplyAt(0f);
            }
        }

        /// <summary>Rewinds the tween and plays it again.</summary>
        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.active)
            {
                return;
            }
            t.Rewind(includeDelay);
            t.playing = true;
        }

        /// <summary>Whether the tween is alive and playing.</summary>
        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active && t.playing;
        }

        /// <summary>Whether the tween is alive (not killed).</summary>
        public static bool IsActive(this Tween t)
        {
            return t != null && t.active;
        }

        /// <summary>The tween's duration, without its delay; infinite loops give infinity.</summary>
        public static float Duration(this Tween t, bool includeLoops = true)
        {
            if (t == null)
            {
                return 0f;
            }
            return includeLoops ? t.FullDuration : t.duration;
        }
    }
}
