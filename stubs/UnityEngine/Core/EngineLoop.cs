// Stand-in for UnityEngine (Unity engine core): the player loop, as one static entry that hosts and tests drive.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Runs the engine's frames: time, fixed steps with physics, Start, Update, coroutines, Invoke,
    /// tweens, particle collisions, LateUpdate, end of frame, deferred destroys and scene loads. Unity
    /// has no public call for this; hosts and tests use it in place of the player.
    /// </summary>
    public static class EngineLoop
    {
        private static readonly List<GameObject> gameObjects = new List<GameObject>();
        private static readonly List<Behaviour> behaviours = new List<Behaviour>();
        private static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly List<Action> nextFrame = new List<Action>();

        #region Public entry

        /// <summary>Runs one frame of the given length in seconds (scaled by Time.timeScale).</summary>
        public static void RunFrame(float deltaTime)
        {
            Time.BeginFrame(deltaTime);
            Action[] queued = nextFrame.ToArray();
            nextFrame.Clear();
            foreach (Action a in queued)
            {
                Guard(a);
            }
            RunStarts();
            while (Time.fixedTimeRaw + Time.fixedDeltaTime <= Time.timeRaw + 1e-5f)
            {
                Time.fixedTimeRaw += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Coroutines.fixedSteps++;
                // Physics.Step runs here before the FixedUpdate broadcast, unlike Unity, whose
                // player loop calls FixedUpdate on scripts first and then runs the physics
                // simulation for that step.
                Guard(() => Physics.Step(Time.fixedDeltaTime));
                Broadcast("FixedUpdate");
                Coroutines.Resume(Coroutines.Phase.Fixed);
                Time.inFixedStep = false;
            }
            RunStarts();
            Broadcast("Update");
            Coroutines.Resume(Coroutines.Phase.Frame);
            Invokes.Run();
            Guard(() => DG.Tweening.DOTween.ManualUpdate(Time.deltaTime, Time.unscaledDeltaTime));
            Guard(ParticleSystem.SendCollisions);
            Broadcast("LateUpdate");
            Coroutines.Resume(Coroutines.Phase.EndOfFrame);
            ProcessDestroys();
            SceneManager.Progress();
            Input.EndFrame();
        }

        /// <summary>Runs frames of the given length until the given seconds of unscaled time have passed.</summary>
        public static void Run(float seconds, float frame = 1f / 30f)
        {
            if (frame <= 0f)
            {
                throw new ArgumentException("frame must be positive", "frame");
            }
            float elapsed = 0f;
            while (elapsed < seconds - 1e-5f)
            {
                float dt = Math.Min(frame, seconds - elapsed);
                RunFrame(dt);
                elapsed += dt;
            }
        }

        /// <summary>
        /// Destroys every object, clears scenes and registered scene builders, PlayerPrefs, Time, Input,
        /// the Android SDK stand-ins and all tweens.
        /// </summary>
        public static void ResetAll()
        {
            for (int pass = 0; pass < 3 && gameObjects.Count > 0; pass++)
            {
                foreach (GameObject go in gameObjects.ToArray())
                {
                    if (!go.destroyed && (object)go.transform.parent == null)
                    {
                        Guard(() => DestroyNow(go));
                    }
                }
            }
            foreach (GameObject go in gameObjects)
            {
                go.destroyed = true;
            }
            gameObjects.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            nextFrame.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            ScriptableObject.live.Clear();
            SceneManager.ResetAll();
            PlayerPrefs.ResetAll();
            Time.ResetAll();
            Input.ResetAll();
            Screen.ResetAll();
            AndroidJavaClass.ResetAll();
            Resources.ResetAll();
            Guard(() => DG.Tweening.DOTween.KillAll());
        }

        /// <summary>Registers an asset that Resources.Load finds at that path (there are no asset files).</summary>
        public static void RegisterResource(string path, Object asset)
        {
            Resources.Register(path, asset);
        }

        /// <summary>Registers what a scene holds: build-settings index = registration order.</summary>
        public static void RegisterScene(string name, Action build)
        {
            SceneManager.Register(name, build);
        }

        /// <summary>
        /// Takes an object out of every scene: it gets no messages and Find does not see it; Instantiate
        /// of it yields a live copy in the active scene. Call it before adding components (and parent
        /// children before adding theirs) so that no Awake runs on the template.
        /// </summary>
        public static void AsPrefab(GameObject go)
        {
            if ((object)go.transform.parent != null)
            {
                go.transform.SetParent(null, true);
            }
            go.isPrefab = true;
            RefreshActivation(go);
        }

        #endregion

        #region Registry

        internal static void Register(GameObject go)
        {
            gameObjects.Add(go);
        }

        internal static void RegisterComponent(Component c)
        {
            Behaviour b = c as Behaviour;
            if ((object)b != null)
            {
                behaviours.Add(b);
            }
        }

        internal static GameObject[] AllGameObjects()
        {
            return gameObjects.ToArray();
        }

        /// <summary>Runs an action at the start of the next frame (used for messages from outside the engine).</summary>
        internal static void AtNextFrame(Action action)
        {
            nextFrame.Add(action);
        }

        #endregion

        #region Activation and messages

        /// <summary>Brings the object and its children to their current live state, sending Awake/OnEnable/OnDisable.</summary>
        internal static void RefreshActivation(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            bool live = go.IsInScene && go.activeInHierarchy;
            if (live != go.liveActive)
            {
                go.liveActive = live;
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (!live && (object)mb != null)
                    {
                        Coroutines.StopAll(mb);
                    }
                    RefreshComponent(c);
                    if (go.liveActive != live)
                    {
                        return;
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                RefreshActivation(child.gameObject);
            }
        }

        /// <summary>Sends Awake once the object is live, then OnEnable/OnDisable as the enabled state changes.</summary>
        internal static void RefreshComponent(Component c)
        {
            Behaviour b = c as Behaviour;
            if ((object)b == null || b.destroyed)
            {
                return;
            }
            GameObject go = b.gameObject;
            if (go.liveActive && !b.awoken)
            {
                b.awoken = true;
                Messages.Send(b, "Awake");
                if (b.destroyed)
                {
                    return;
                }
            }
            bool should = go.liveActive && b.enabledRaw;
            if (should && !b.enabledSent)
            {
                b.enabledSent = true;
                Messages.Send(b, "OnEnable");
            }
            else if (!should && b.enabledSent)
            {
                b.enabledSent = false;
                Messages.Send(b, "OnDisable");
            }
        }

        private static void RunStarts()
        {
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (!b.destroyed && b.enabledSent && !b.started)
                {
                    b.started = true;
                    Messages.Send(b, "Start");
                }
            }
        }

        private static void Broadcast(string message)
        {
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (!b.destroyed && b.enabledSent && b.started)
                {
                    Messages.Send(b, message);
                }
            }
        }

        /// <summary>Sends an application message (OnApplicationPause, OnApplicationFocus, OnApplicationQuit) to every live script.</summary>
        internal static void BroadcastApplication(string message, object arg)
        {
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (!b.destroyed && b.gameObject.liveActive)
                {
                    MethodInfo m = Messages.FindWithArgument(b.GetType(), message, arg);
                    if (m != null)
                    {
                        Messages.Call(b, m, m.GetParameters().Length == 0 ? null : new[] { arg });
                    }
                }
            }
        }

        internal static void Guard(Action action)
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

        #endregion

        #region Destroy

        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.timeRaw + Math.Max(0f, t)));
        }

        private static void ProcessDestroys()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                List<KeyValuePair<Object, float>> due = destroyQueue.FindAll(p => p.Value <= Time.timeRaw + 1e-5f);
                if (due.Count == 0)
                {
                    return;
                }
                destroyQueue.RemoveAll(p => p.Value <= Time.timeRaw + 1e-5f);
                foreach (KeyValuePair<Object, float> p in due)
                {
                    if (!p.Key.destroyed)
                    {
                        DestroyNow(p.Key);
                    }
                }
            }
        }

        /// <summary>Destroys now: OnDisable then OnDestroy on every script below, then marks all destroyed.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if ((object)go != null)
            {
                Transform[] all = go.GetComponentsInChildren<Transform>(true);
                foreach (Transform t in all)
                {
                    t.gameObject.liveActive = false;
                    foreach (Component c in t.gameObject.components.ToArray())
                    {
                        Behaviour b = c as Behaviour;
                        if ((object)b != null && b.enabledSent)
                        {
                            b.enabledSent = false;
                            Messages.Send(b, "OnDisable");
                        }
                    }
                }
                foreach (Transform t in all)
                {
                    foreach (Component c in t.gameObject.components.ToArray())
                    {
                        FinishComponent(c);
                    }
                    t.gameObject.destroyed = true;
                    gameObjects.Remove(t.gameObject);
                }
                go.transform.SetParentRaw(null);
                return;
            }
            Component comp = obj as Component;
            if ((object)comp != null)
            {
                if (comp is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    return;
                }
                Behaviour b = comp as Behaviour;
                if ((object)b != null && b.enabledSent)
                {
                    b.enabledSent = false;
                    Messages.Send(b, "OnDisable");
                }
                FinishComponent(comp);
                comp.gameObject.components.Remove(comp);
                return;
            }
            ScriptableObject so = obj as ScriptableObject;
            if ((object)so != null)
            {
                so.SendDestroy();
                ScriptableObject.live.Remove(so);
            }
            obj.destroyed = true;
        }

        private static void FinishComponent(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            Behaviour b = c as Behaviour;
            if ((object)b != null)
            {
                if (b.awoken)
                {
                    Messages.Send(b, "OnDestroy");
                }
                MonoBehaviour mb = b as MonoBehaviour;
                if ((object)mb != null)
                {
                    Coroutines.StopAll(mb);
                    Invokes.Cancel(mb, null);
                }
                behaviours.Remove(b);
            }
            c.destroyed = true;
        }

        #endregion
    }

    /// <summary>Finds and calls engine messages by name, as Unity does (any access level, inherited too).</summary>
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The parameterless method of that name, searched from the most derived type up.</summary>
        internal static MethodInfo Find(Type type, string name)
        {
            MethodInfo found;
            if (cache.TryGetValue((type, name), out found))
            {
                return found;
            }
            found = FindWithArgument(type, name, null, true);
            cache[(type, name)] = found;
            return found;
        }

        internal static MethodInfo FindWithArgument(Type type, string name, object value)
        {
            return FindWithArgument(type, name, value, false);
        }

        private static MethodInfo FindWithArgument(Type type, string name, object value, bool noArgs)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                MethodInfo zero = null;
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0)
                    {
                        if (noArgs || value == null)
                        {
                            return m;
                        }
                        zero = m;
                    }
                    else if (ps.Length == 1 && !noArgs)
                    {
                        Type p = ps[0].ParameterType;
                        if (value == null ? !p.IsValueType : p.IsInstanceOfType(value))
                        {
                            return m;
                        }
                    }
                }
                if (zero != null)
                {
                    return zero;
                }
            }
            return null;
        }

        /// <summary>Sends a lifecycle message; a Start that is a coroutine is started as one.</summary>
        internal static void Send(Behaviour b, string name)
        {
            MethodInfo m = Find(b.GetType(), name);
            if (m != null)
            {
                Call(b, m, null);
            }
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(target, args);
                System.Collections.IEnumerator routine = result as System.Collections.IEnumerator;
                MonoBehaviour mb = target as MonoBehaviour;
                if (routine != null && (object)mb != null)
                {
                    mb.StartCoroutine(routine);
                }
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }
    }

    /// <summary>Timers of Invoke, on scaled time.</summary>
    internal static class Invokes
    {
        private sealed class Entry
        {
            internal MonoBehaviour Target;
            internal string Method;
            internal float Due;
            internal bool Cancelled;
        }

        private static readonly List<Entry> entries = new List<Entry>();

        internal static void Add(MonoBehaviour target, string method, float time)
        {
            if (Messages.Find(target.GetType(), method) == null)
            {
                Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            entries.Add(new Entry { Target = target, Method = method, Due = Time.timeRaw + Math.Max(0f, time) });
        }

        internal static void Cancel(MonoBehaviour target, string method)
        {
            foreach (Entry e in entries)
            {
                if (ReferenceEquals(e.Target, target) && (method == null || e.Method == method))
                {
                    e.Cancelled = true;
                }
            }
            entries.RemoveAll(e => e.Cancelled);
        }

        internal static void Run()
        {
            foreach (Entry e in entries.ToArray())
            {
                if (e.Cancelled || e.Due > Time.timeRaw + 1e-5f)
                {
                    continue;
                }
                if (e.Target.destroyed)
                {
                    e.Cancelled = true;
                    continue;
                }
                e.Cancelled = true;
                Messages.Call(e.Target, Messages.Find(e.Target.GetType(), e.Method), null);
            }
            entries.RemoveAll(e => e.Cancelled);
        }

        internal static void Clear()
        {
            entries.Clear();
        }
    }
}
