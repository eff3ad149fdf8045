// Stand-in for UnityEngine (Unity engine core): ScriptableObject.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>A data object that lives outside scenes; gets Awake/OnEnable on creation and OnDisable/OnDestroy on Destroy.</summary>
    public class ScriptableObject : Object
    {
        internal static readonly List<ScriptableObject> live = new List<ScriptableObject>();

        public ScriptableObject()
        {
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            live.Add(so);
            so.Send("Awake");
            so.Send("OnEnable");
            return so;
        }

        public static ScriptableObject CreateInstance(string className)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (Type t in a.GetTypes())
                {
                    if (t.Name == className && typeof(ScriptableObject).IsAssignableFrom(t))
                    {
                        return CreateInstance(t);
                    }
                }
            }
            return null;
        }

        internal void SendDestroy()
        {
            Send("OnDisable");
            Send("OnDestroy");
        }

        private void Send(string message)
        {
            MethodInfo m = Messages.Find(GetType(), message);
            if (m != null)
            {
                Messages.Call(this, m, null);
            }
        }
    }
}
