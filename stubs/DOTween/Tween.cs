// Stand-in for DOTween (Demigiant DG.Tweening): Tween and Tweener.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>A running animation: timing, loops, ease, callbacks and play state.</summary>
    public abstract class Tween
    {
        /// <summary>Id set with SetId, used by DOTween.Kill.</summary>
        public object id;
        /// <summary>The object the tween animates; a destroyed Unity object kills the tween.</summary>
        public object target;

        internal float duration;
        internal float delay;
        internal float elapsedDelay;
        internal float position;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve easeCurve;
        internal bool isIndependentUpdate;
        internal bool autoKill = true;
        internal bool active = true;
        internal bool playing = true;
        internal bool isBackwards;
        internal bool started;
        internal bool completed;
        internal TweenCallback onStart;
        internal TweenCallback onUpdate;
        internal TweenCallback onStepComplete;
        internal TweenCallback onComplete;
        internal TweenCallback onKill;

        /// <summary>Captures the start values, once, when the tween first starts.</summary>
        internal virtual void Startup()
        {
        }

        /// <summary>Sets the animated value for an eased progress (1 per loop done when incremental).</summary>
        internal virtual void Apply(float eased)
        {
        }

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        /// <summary>Moves the tween by one frame's time.</summary>
        internal void Advance(float dt)
        {
            if (!isBackwards && elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay)
                {
                    return;
                }
                dt = elapsedDelay - delay;
                elapsedDelay = delay;
            }
            Start();
            Goto(position + (isBackwards ? -dt : dt));
        }

        internal void Start()
        {
            if (started)
            {
                return;
            }
            started = true;
            Startup();
            onStart?.Invoke();
        }

        /// <summary>Goes to a time on the whole tween (all loops), firing the callbacks met on the way.</summary>
        internal void Goto(float to)
        {
            float full = FullDuration;
            to = Math.Max(0f, Math.Min(to, full));
            int before = LoopsDone(position);
            int after = LoopsDone(to);
            position = to;
            bool atEnd = to >= full;
            ApplyAt(to);
            onUpdate?.Invoke();
            if (!active)
            {
                return;
            }
            int last = atEnd ? after - 1 : after;
            for (int i = before; i < last; i++)
            {
                onStepComplete?.Invoke();
            }
            if (atEnd && !isBackwards && !completed)
            {
                completed = true;
                playing = false;
                onStepComplete?.Invoke();
                onComplete?.Invoke();
                if (autoKill)
                {
                    this.Kill();
                }
            }
            else if (isBackwards && to <= 0f)
            {
                playing = false;
            }
        }

        internal void ApplyAt(float to)
        {
            if (duration <= 0f)
            {
                Apply(1f);
                return;
            }
            int loop = (int)(to / duration);
            float local = to - loop * duration;
            if (loops > 0 && loop >= loops)
            {
                loop = loops - 1;
                local = duration;
            }
            float fraction = local / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                fraction = 1f - fraction;
            }
            float eased = easeCurve != null ? easeCurve.Evaluate(fraction) : EaseMath.Evaluate(ease, fraction);
            if (loopType == LoopType.Incremental)
            {
                eased += loop;
            }
            Apply(eased);
        }

        private int LoopsDone(float at)
        {
            if (duration <= 0f)
            {
                return at >= FullDuration ? Math.Max(loops, 1) : 0;
            }
            return (int)(at / duration);
        }
    }

    /// <summary>A tween that drives one value from its start to an end value.</summary>
    public class Tweener : Tween
    {
        private readonly Func<Action<float>> setup;
        private Action<float> setter;
        internal PathData path;
        internal float lookAhead = -1f;

        /// <summary>The setup runs when the tween starts: it reads the start values and returns the setter of an eased progress.</summary>
        internal Tweener(object target, float duration, Func<Action<float>> setup)
        {
            this.target = target;
            this.duration = duration;
            this.setup = setup;
            DOTween.Add(this);
        }

        internal override void Startup()
        {
            if (setter == null && setup != null)
            {
                setter = setup();
            }
        }

        internal override void Apply(float eased)
        {
            setter?.Invoke(eased);
        }
    }
}
