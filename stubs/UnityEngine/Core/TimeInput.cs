// Stand-in for UnityEngine (Unity engine core): Time, Input, Touch, TouchPhase, KeyCode.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Frame time, scaled by timeScale, and unscaled time; advanced by EngineLoop.</summary>
    public static class Time
    {
        internal static float timeRaw;
        internal static float fixedTimeRaw;
        internal static bool inFixedStep;
        private static float delta;
        private static float unscaledDelta;

        public static float timeScale { get; set; } = 1f;

        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float time
        {
            get { return inFixedStep ? fixedTimeRaw : timeRaw; }
        }

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : delta; }
        }

        public static float unscaledTime { get; private set; }

        public static float unscaledDeltaTime
        {
            get { return unscaledDelta; }
        }

        public static float realtimeSinceStartup
        {
            // Returns the sum of the frame deltas, so the value stays the same within a frame and
            // changes only in BeginFrame, unlike Unity, where realtimeSinceStartup reads the real
            // clock each time it is called.
            get { return unscaledTime; }
        }

        public static int frameCount { get; private set; }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDelta = dt;
            unscaledTime += dt;
            // The scaled delta has no upper limit here, unlike Unity, which clamps deltaTime to
            // Time.maximumDeltaTime: a 1-second dt at timeScale 1 gives a deltaTime of 1 here,
            // where Unity's default limit gives about 0.333.
            delta = dt * timeScale;
            timeRaw += delta;
        }

        internal static void ResetAll()
        {
            timeRaw = 0f;
            fixedTimeRaw = 0f;
            inFixedStep = false;
            delta = 0f;
            unscaledDelta = 0f;
            unscaledTime = 0f;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }

    /// <summary>Phase of a finger on the screen.</summary>
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    /// <summary>A finger on the screen.</summary>
    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public Vector2 deltaPosition { get; set; }

        public TouchPhase phase { get; set; }
    }

    /// <summary>
    /// Input state. Nothing reads a device here: a host or a test sets keys, axes, touches
    /// and the accelerometer with the Set… calls, and the game reads them as from Unity's Input.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly List<Touch> touchList = new List<Touch>();

        public static Vector3 acceleration { get; private set; }

        #region Setters for hosts and tests

        /// <summary>Presses or releases a key; GetKeyDown/GetKeyUp report it during the next frame.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key))
            {
                down.Add(key);
            }
            else if (!pressed && held.Remove(key))
            {
                up.Add(key);
            }
        }

        /// <summary>Sets the value GetAxis and GetAxisRaw return for the axis.</summary>
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        /// <summary>Puts a finger on the screen (or moves or lifts it) in the given phase.</summary>
        public static void SetTouch(int fingerId, Vector2 position, TouchPhase phase)
        {
            int i = touchList.FindIndex(t => t.fingerId == fingerId);
            Touch touch = new Touch { fingerId = fingerId, position = position, phase = phase };
            if (i >= 0)
            {
                touch.deltaPosition = position - touchList[i].position;
                touchList[i] = touch;
            }
            else
            {
                touchList.Add(touch);
            }
        }

        /// <summary>Sets the device tilt that acceleration returns, as the accelerometer reads it.</summary>
        public static void SetAcceleration(Vector3 value)
        {
            acceleration = value;
        }

        #endregion

        #region Unity API

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        public static float GetAxis(string axisName)
        {
            float v;
            // Gives the value exactly as SetAxis stored it, with no smoothing, and 0 for an axis
            // that was never set, unlike Unity, where GetAxis eases toward the input by the axis's
            // sensitivity and gravity and an undefined axis name throws ArgumentException.
            return axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        public static int touchCount
        {
            get { return touchList.Count; }
        }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchList.Count)
            {
                throw new UnityException("Index out of bounds.");
            }
            return touchList[index];
        }

        #endregion

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            touchList.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < touchList.Count; i++)
            {
                Touch t = touchList[i];
                t.phase = TouchPhase.Stationary;
                t.deltaPosition = Vector2.zero;
                touchList[i] = t;
            }
        }

        internal static void ResetAll()
        {
            held.Clear();
            axes.Clear();
            touchList.Clear();
            acceleration = Vector3.zero;
            EndFrame();
        }
    }

    /// <summary>Key codes of the keyboard, mouse and joystick buttons.</summary>
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Clear = 12,
        Return = 13,
        Pause = 19,
        Escape = 27,
        Space = 32,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        F = 102,
        G = 103,
        H = 104,
        I = 105,
        J = 106,
        K = 107,
        L = 108,
        M = 109,
        N = 110,
        O = 111,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        U = 117,
        V = 118,
        W = 119,
        X = 120,
        Y = 121,
        Z = 122,
        Delete = 127,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282,
        F2 = 283,
        F3 = 284,
        F4 = 285,
        F5 = 286,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325,
        Menu = 319
    }
}
