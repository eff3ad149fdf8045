// Stand-in for UnityEngine (Unity engine core): GameObject, SendMessageOptions, PrimitiveType.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Whether SendMessage logs an error when nothing receives it.</summary>
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    /// <summary>An entity in a scene: a Transform plus components, active or not.</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfRaw = true;
        internal bool liveActive;
        internal bool constructing;
        internal bool isPrefab;
        internal int sceneHandle;
        private Transform ownTransform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, typeof(Transform), false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, typeof(Transform), false)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        internal GameObject(string name, Type transformType, bool forClone)
        {
            this.name = name;
            tag = "Untagged";
            constructing = forClone;
            ownTransform = (Transform)Activator.CreateInstance(transformType, true);
            ownTransform.AttachTo(this);
            components.Add(ownTransform);
            sceneHandle = forClone ? 0 : SceneManager.CreationHandle();
            EngineLoop.Register(this);
            if (!forClone)
            {
                EngineLoop.RefreshActivation(this);
            }
        }

        public Transform transform
        {
            get { return ownTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// This stub accepts any string as a tag, unlike Unity, where assigning a tag that is not
        /// defined in the Tag Manager is an error and the tag is not set.
        /// </summary>
        public string tag { get; set; }

        /// <summary>
        /// The layer is stored as given with no range check, unlike Unity, which only accepts
        /// layers 0 to 31 and logs an error for any other value.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return activeSelfRaw; }
        }

        /// <summary>Active itself and every parent is active.</summary>
        public bool activeInHierarchy
        {
            get
            {
                if (!activeSelfRaw)
                {
                    return false;
                }
                Transform p = ownTransform.parent;
                return (object)p == null || p.gameObject.activeInHierarchy;
            }
        }

        [Obsolete("Use activeSelf or activeInHierarchy.")]
        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public Scene scene
        {
            get { return new Scene(ownTransform.root.gameObject.sceneHandle); }
        }

        /// <summary>In a scene (not a prefab template, not being built, not destroyed).</summary>
        internal bool IsInScene
        {
            get
            {
                GameObject root = ownTransform.root.gameObject;
                return !destroyed && !root.isPrefab && !root.constructing;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfRaw == value)
            {
                return;
            }
            activeSelfRaw = value;
            EngineLoop.RefreshActivation(this);
        }

        /// <summary>
        /// This is a plain string comparison, so an undefined tag simply gives false here, unlike
        /// Unity, which reports a tag that is not defined in the Tag Manager as an error.
        /// </summary>
        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        #region Components

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent req in componentType.GetCustomAttributes<RequireComponent>(true))
            {
                foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (needed != null && (object)GetComponent(needed) == null && !needed.IsAbstract)
                    {
                        AddComponent(needed);
                    }
                }
            }
            Component c = AddComponentRaw(componentType);
            EngineLoop.RefreshComponent(c);
            return c;
        }

        internal Component AddComponentRaw(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(ownTransform is RectTransform))
                {
                    RectTransform rt = new RectTransform();
                    ownTransform.CopyStateTo(rt);
                    rt.AttachTo(this);
                    rt.TakeChildrenOf(ownTransform);
                    components[components.IndexOf(ownTransform)] = rt;
                    ownTransform = rt;
                }
                return ownTransform;
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            if (componentType.Assembly != typeof(Object).Assembly)
            {
                Object.FillSerializedDefaults(c, 0);
            }
            c.AttachTo(this);
            components.Add(c);
            EngineLoop.RegisterComponent(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && (c.GetType().Name == type || c.GetType().FullName == type))
                {
                    return c;
                }
            }
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            GetComponents(result);
            return result.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T)
                {
                    results.Add((T)(object)c);
                }
            }
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> result = new List<Component>();
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    result.Add(c);
                }
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type)
        {
            return GetComponentInChildren(type, false);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return null;
            }
            Component own = GetComponent(type);
            if ((object)own != null)
            {
                return own;
            }
            foreach (Transform child in ownTransform.children)
            {
                Component found = child.gameObject.GetComponentInChildren(type, includeInactive);
                if ((object)found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            CollectInChildren(result, includeInactive);
            return result.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            result.Clear();
            CollectInChildren(result, includeInactive);
        }

        public void GetComponentsInChildren<T>(List<T> result)
        {
            GetComponentsInChildren(false, result);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            List<Component> result = new List<Component>();
            foreach (Component c in GetComponentsInChildren<Component>(includeInactive))
            {
                if (type.IsInstanceOfType(c))
                {
                    result.Add(c);
                }
            }
            return result.ToArray();
        }

        private void CollectInChildren<T>(List<T> result, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T)
                {
                    result.Add((T)(object)c);
                }
            }
            foreach (Transform child in ownTransform.children)
            {
                child.gameObject.CollectInChildren(result, includeInactive);
            }
        }

        public T GetComponentInParent<T>()
        {
            return GetComponentInParent<T>(false);
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInParent(typeof(T), includeInactive);
        }

        public Component GetComponentInParent(Type type)
        {
            return GetComponentInParent(type, false);
        }

        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            for (Transform t = ownTransform; (object)t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy)
                {
                    continue;
                }
                Component c = t.gameObject.GetComponent(type);
                if ((object)c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponentsInParent<T>()
        {
            return GetComponentsInParent<T>(false);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            for (Transform t = ownTransform; (object)t != null; t = t.parent)
            {
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    result.AddRange(t.gameObject.GetComponents<T>());
                }
            }
            return result.ToArray();
        }

        #endregion

        #region Messages

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        /// <summary>Calls the method of that name on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = Deliver(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        private bool Deliver(string methodName, object value)
        {
            if (destroyed || !activeInHierarchy)
            {
                return false;
            }
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c.destroyed || !(c is MonoBehaviour))
                {
                    continue;
                }
                MethodInfo m = Messages.FindWithArgument(c.GetType(), methodName, value);
                if (m != null)
                {
                    received = true;
                    Messages.Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
                }
            }
            return received;
        }

        #endregion

        #region Find

        /// <summary>Finds an active object by name, or by a path "a/b/c" from a root.</summary>
        public static GameObject Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            if (name.Contains("/"))
            {
                bool fromRoot = name.StartsWith("/");
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string first = path.Substring(0, slash);
                string rest = path.Substring(slash + 1);
                foreach (GameObject go in EngineLoop.AllGameObjects())
                {
                    if (!go.IsInScene || !go.activeInHierarchy || go.name != first)
                    {
                        continue;
                    }
                    if (fromRoot && (object)go.transform.parent != null)
                    {
                        continue;
                    }
                    Transform found = go.transform.Find(rest);
                    if ((object)found != null && found.gameObject.activeInHierarchy)
                    {
                        return found.gameObject;
                    }
                }
                return null;
            }
            foreach (GameObject go in EngineLoop.AllGameObjects())
            {
                if (go.IsInScene && go.activeInHierarchy && go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// Any tag string is searched for as given, unlike Unity, which reports an error for a tag
        /// that is not defined instead of returning an empty result.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject go in EngineLoop.AllGameObjects())
            {
                if (go.IsInScene && go.activeInHierarchy && go.tag == tag)
                {
                    result.Add(go);
                }
            }
            return result.ToArray();
        }

        #endregion
    }
}
