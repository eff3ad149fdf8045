// Stand-in for Unity Standard Assets (CrossPlatformInput): CrossPlatformInputManager.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>
    /// Virtual axes and buttons that on-screen controls drive and scripts read, as on a mobile
    /// platform: reading or setting an unknown name registers it.
    /// </summary>
    public static class CrossPlatformInputManager
    {
        private static readonly Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis>();

        private static readonly Dictionary<string, VirtualButton> buttons = new Dictionary<string, VirtualButton>();

        public static bool ButtonExists(string name)
        {
            return buttons.ContainsKey(name);
        }

        public static void RegisterVirtualAxis(VirtualAxis axis)
        {
            if (axes.ContainsKey(axis.name))
            {
                Debug.LogError("There is already a virtual axis named " + axis.name + " registered.");
                return;
            }
            axes.Add(axis.name, axis);
        }

        public static void RegisterVirtualButton(VirtualButton button)
        {
            if (buttons.ContainsKey(button.name))
            {
                Debug.LogError("There is already a virtual button named " + button.name + " registered.");
                return;
            }
            buttons.Add(button.name, button);
        }

        public static void UnRegisterVirtualAxis(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            axes.Remove(name);
        }

        public static void UnRegisterVirtualButton(string name)
        {
            buttons.Remove(name);
        }

        public static VirtualAxis VirtualAxisReference(string name)
        {
            VirtualAxis axis;
            return axes.TryGetValue(name, out axis) ? axis : null;
        }

        public static VirtualButton VirtualButtonReference(string name)
        {
            VirtualButton button;
            return buttons.TryGetValue(name, out button) ? button : null;
        }

        /// <summary>
        /// Every read here goes to the virtual axis and registers it if unknown. The Standard
        /// Assets manager does this only while its mobile input is active; with its standalone
        /// input it reads Unity's Input.GetAxis instead.
        /// </summary>
        public static float GetAxis(string name)
        {
            return Axis(name).GetValue;
        }

        public static float GetAxisRaw(string name)
        {
            return Axis(name).GetValueRaw;
        }

        /// <summary>
        /// This works on every platform here. The Standard Assets' standalone input throws on
        /// SetAxis and SetButtonDown instead.
        /// </summary>
        public static void SetAxis(string name, float value)
        {
            Axis(name).Update(value);
        }

        /// <summary>
        /// Buttons are likewise always virtual here. Under the Standard Assets' standalone input,
        /// GetButton reads Unity's Input.GetButton instead.
        /// </summary>
        public static bool GetButton(string name)
        {
            return Button(name).GetButton;
        }

        public static bool GetButtonDown(string name)
        {
            return Button(name).GetButtonDown;
        }

        public static bool GetButtonUp(string name)
        {
            return Button(name).GetButtonUp;
        }

        public static void SetButtonDown(string name)
        {
            Button(name).Pressed();
        }

        private static VirtualAxis Axis(string name)
        {
            VirtualAxis axis;
            if (!axes.TryGetValue(name, out axis))
            {
                axis = new VirtualAxis(name);
                RegisterVirtualAxis(axis);
            }
            return axis;
        }

        private static VirtualButton Button(string name)
        {
            VirtualButton button;
            if (!buttons.TryGetValue(name, out button))
            {
                button = new VirtualButton(name);
                RegisterVirtualButton(button);
            }
            return button;
        }

        /// <summary>
        /// A named axis whose value a control sets.
        /// </summary>
        public class VirtualAxis
        {
            private float m_Value;

            public VirtualAxis(string name) : this(name, true)
            {
            }

            public VirtualAxis(string name, bool matchToInputSettings)
            {
                this.name = name;
                matchWithInputManager = matchToInputSettings;
            }

            public string name { get; private set; }

            public bool matchWithInputManager { get; private set; }

            public void Remove()
            {
                UnRegisterVirtualAxis(name);
            }

            public void Update(float value)
            {
                m_Value = value;
            }

            public float GetValue
            {
                get { return m_Value; }
            }

            public float GetValueRaw
            {
                get { return m_Value; }
            }
        }

        /// <summary>
        /// A named button that a control presses and releases; down and up read true in the
        /// frame after the press or release.
        /// </summary>
        public class VirtualButton
        {
            private int m_LastPressedFrame = -5;

            private int m_ReleasedFrame = -5;

            private bool m_Pressed;

            public VirtualButton(string name) : this(name, true)
            {
            }

            public VirtualButton(string name, bool matchToInputSettings)
            {
                this.name = name;
                matchWithInputManager = matchToInputSettings;
            }

            public string name { get; private set; }

            public bool matchWithInputManager { get; private set; }

            public void Pressed()
            {
                if (m_Pressed)
                {
                    return;
                }
                m_Pressed = true;
                m_LastPressedFrame = Time.frameCount;
            }

            public void Released()
            {
                m_Pressed = false;
                m_ReleasedFrame = Time.frameCount;
            }

            public void Remove()
            {
                UnRegisterVirtualButton(name);
            }

            public bool GetButton
            {
                get { return m_Pressed; }
            }

            public bool GetButtonDown
            {
                get { return m_LastPressedFrame - Time.frameCount == -1; }
            }

            public bool GetButtonUp
            {
                get { return m_ReleasedFrame == Time.frameCount - 1; }
            }
        }
    }
}
