// Stand-in for UnityEngine (Unity engine core): Coroutine, yield instructions, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Base of the objects a coroutine may yield.</summary>
    public class YieldInstruction
    {
    }

    /// <summary>A running coroutine; yield it to wait until it ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal string MethodName;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal bool Done;
        internal Coroutines.Phase WaitPhase;
        internal int ReadyStamp;
        internal float ResumeAt;
        internal object WaitingFor;

        internal Coroutine()
        {
        }
    }

    /// <summary>Waits the given seconds of scaled time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    /// <summary>Waits until the end of the frame, after LateUpdate.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>Waits until the next fixed step.</summary>
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    /// <summary>A yield instruction that waits while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    /// <summary>Waits the given seconds of unscaled time.</summary>
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private float waitUntil = -1f;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (waitUntil < 0f)
                {
                    waitUntil = Time.realtimeSinceStartup + waitTime;
                }
                bool wait = Time.realtimeSinceStartup < waitUntil;
                if (!wait)
                {
                    waitUntil = -1f;
                }
                return wait;
            }
        }

        public override void Reset()
        {
            waitUntil = -1f;
        }
    }

    /// <summary>Waits until the predicate is true.</summary>
    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !predicate(); }
        }
    }

    /// <summary>Waits while the predicate is true.</summary>
    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return predicate(); }
        }
    }

    /// <summary>An operation that completes over frames (scene loads); yield it to wait for it.</summary>
    public class AsyncOperation : YieldInstruction
    {
        private Action<AsyncOperation> completedHandlers;

        public bool isDone { get; internal set; }

        public float progress { get; internal set; }

        public int priority { get; set; }

        /// <summary>
        /// allowSceneActivation is only stored here, and Complete sets isDone and progress to 1
        /// without reading it, unlike Unity, which holds a scene load at progress 0.9 while it is
        /// false.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone)
                {
                    value(this);
                }
                else
                {
                    completedHandlers += value;
                }
            }
            remove
            {
                completedHandlers -= value;
            }
        }

        internal void Complete()
        {
            progress = 1f;
            isDone = true;
            if (completedHandlers != null)
            {
                completedHandlers(this);
            }
        }
    }

    /// <summary>Runs coroutines: each resumes in the phase of the frame that its yield asks for.</summary>
    internal static class Coroutines
    {
        internal enum Phase
        {
            Frame,
            Fixed,
            EndOfFrame
        }

        private static readonly List<Coroutine> active = new List<Coroutine>();
        internal static int fixedSteps;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine { Owner = owner, Routine = routine, MethodName = methodName };
            c.Stack.Push(routine);
            active.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in active.ToArray())
            {
                if (ReferenceEquals(c.Owner, owner) && match(c))
                {
                    c.Done = true;
                }
            }
            active.RemoveAll(c => c.Done);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            Stop(owner, c => true);
        }

        internal static void Clear()
        {
            foreach (Coroutine c in active)
            {
                c.Done = true;
            }
            active.Clear();
            fixedSteps = 0;
        }

        internal static void Resume(Phase phase)
        {
            foreach (Coroutine c in active.ToArray())
            {
                if (!c.Done && c.WaitPhase == phase && Ready(c))
                {
                    Step(c);
                }
            }
            active.RemoveAll(c => c.Done);
        }

        private static bool Ready(Coroutine c)
        {
            if (c.Owner.destroyed)
            {
                c.Done = true;
                return false;
            }
            switch (c.WaitPhase)
            {
                case Phase.Fixed:
                    return fixedSteps >= c.ReadyStamp;
                case Phase.EndOfFrame:
                    return Time.frameCount >= c.ReadyStamp;
            }
            if (Time.frameCount < c.ReadyStamp)
            {
                return false;
            }
            if (c.WaitingFor is WaitForSeconds)
            {
                return Time.timeRaw + 1e-5f >= c.ResumeAt;
            }
            if (c.WaitingFor is Coroutine)
            {
                return ((Coroutine)c.WaitingFor).Done;
            }
            if (c.WaitingFor is AsyncOperation)
            {
                return ((AsyncOperation)c.WaitingFor).isDone;
            }
            return true;
        }

        /// <summary>Advances the coroutine to its next yield (nested enumerators run in place).</summary>
        private static void Step(Coroutine c)
        {
            while (!c.Done)
            {
                IEnumerator top = c.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.Done = true;
                    return;
                }
                if (c.Done)
                {
                    return;
                }
                if (!moved)
                {
                    c.Stack.Pop();
                    if (c.Stack.Count == 0)
                    {
                        c.Done = true;
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                c.WaitingFor = current;
                c.WaitPhase = Phase.Frame;
                c.ReadyStamp = Time.frameCount + 1;
                if (current is WaitForEndOfFrame)
                {
                    c.WaitPhase = Phase.EndOfFrame;
                    c.ReadyStamp = Time.frameCount;
                    return;
                }
                if (current is WaitForFixedUpdate)
                {
                    c.WaitPhase = Phase.Fixed;
                    c.ReadyStamp = fixedSteps + 1;
                    return;
                }
                if (current is WaitForSeconds)
                {
                    c.ResumeAt = Time.timeRaw + ((WaitForSeconds)current).Seconds;
                    return;
                }
                if (current is IEnumerator)
                {
                    c.Stack.Push((IEnumerator)current);
                    continue;
                }
                return;
            }
        }
    }
}
