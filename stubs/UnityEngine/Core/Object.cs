// Stand-in for UnityEngine (Unity engine core): Object, HideFlags, instantiation and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Bit mask of how an object is kept, shown and saved.</summary>
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }

    /// <summary>Base class of everything the engine owns; compares equal to null once destroyed.</summary>
    public class Object
    {
        private static int nextInstanceId = 1;
        private readonly int instanceId;
        private string objectName;

        internal bool destroyed;

        public Object()
        {
            instanceId = nextInstanceId++;
        }

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if ((object)o == null && other != null)
            {
                return false;
            }
            return Compare(this, o);
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        private static bool IsAlive(Object o)
        {
            return (object)o != null && !o.destroyed;
        }

        private static bool Compare(Object a, Object b)
        {
            if ((object)a == null && (object)b == null)
            {
                return true;
            }
            if ((object)a == null)
            {
                return !IsAlive(b);
            }
            if ((object)b == null)
            {
                return !IsAlive(a);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object x, Object y)
        {
            return Compare(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !Compare(x, y);
        }

        public static implicit operator bool(Object exists)
        {
            return IsAlive(exists);
        }

        #region Destroy

        /// <summary>Destroys the object at the end of the frame (or after t seconds).</summary>
        public static void Destroy(Object obj, float t)
        {
            if (!IsAlive(obj))
            {
                return;
            }
            EngineLoop.ScheduleDestroy(obj, t);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        /// <summary>The old name of Destroy.</summary>
        public static void DestroyObject(Object obj, float t = 0f)
        {
            Destroy(obj, t);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (!IsAlive(obj))
            {
                return;
            }
            // The allowDestroyingAssets argument is ignored here, so an asset goes the same way as
            // any scene object; Unity refuses to destroy an asset through DestroyImmediate unless
            // that argument is true.
            EngineLoop.DestroyNow(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            DestroyImmediate(obj, false);
        }

        /// <summary>Keeps the root of the object alive through Single scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (!IsAlive(go))
            {
                return;
            }
            GameObject root = go.transform.root.gameObject;
            root.sceneHandle = SceneManagement.SceneManager.DontDestroyHandle;
        }

        #endregion

        #region Find

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Object[] all = FindObjectsOfType(typeof(T));
            T[] result = new T[all.Length];
            Array.Copy(all, result, all.Length);
            return result;
        }

        /// <summary>All live objects of the type on active GameObjects in loaded scenes (components and GameObjects).</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> result = new List<Object>();
            foreach (GameObject go in EngineLoop.AllGameObjects())
            {
                if (!go.IsInScene || !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    result.Add(go);
                }
                foreach (Component c in go.components)
                {
                    if (!c.destroyed && type.IsInstanceOfType(c))
                    {
                        result.Add(c);
                    }
                }
            }
            foreach (ScriptableObject so in ScriptableObject.live)
            {
                if (!so.destroyed && type.IsInstanceOfType(so))
                {
                    result.Add(so);
                }
            }
            return result.ToArray();
        }

        #endregion

        #region Instantiate

        public static Object Instantiate(Object original)
        {
            return Clone(original, null, false, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Clone(original, parent, false, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Clone(original, parent, instantiateInWorldSpace, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, null, true, true, position, rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Clone(original, parent, true, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Instantiate((Object)original, parent, worldPositionStays);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation, parent);
        }

        private static Object Clone(Object original, Transform parent, bool worldSpace, bool placed, Vector3 position, Quaternion rotation)
        {
            if (!IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (original is ScriptableObject)
            {
                ScriptableObject copy = (ScriptableObject)ScriptableObject.CreateInstance(original.GetType());
                Dictionary<Object, Object> none = new Dictionary<Object, Object>();
                CopyFields(original, copy, none);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject;
            if ((object)source == null && !(original is Component))
            {
                // An asset such as a Mesh or a Material: a copy of its own fields.
                Object asset = (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(original.GetType());
                // The copy is made without running a constructor, so Object's own fields keep
                // their zero values and the copy gets no fresh instance ID (GetInstanceID gives
                // 0). Unity gives every instantiated object its own ID.
                CopyFields(original, asset, new Dictionary<Object, Object>());
                asset.name = original.name + "(Clone)";
                return asset;
            }
            if ((object)source == null)
            {
                source = ((Component)original).gameObject;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneHierarchy(source, map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }

            Transform t = clone.transform;
            if ((object)parent != null)
            {
                t.SetParentRaw(parent);
                clone.sceneHandle = parent.gameObject.sceneHandle;
                if (worldSpace && !placed)
                {
                    t.position = source.transform.position;
                    t.rotation = source.transform.rotation;
                }
            }
            else
            {
                clone.sceneHandle = SceneManagement.SceneManager.CreationHandle();
            }
            if (placed)
            {
                t.position = position;
                t.rotation = rotation;
            }
            clone.constructing = false;
            foreach (Transform child in clone.GetComponentsInChildren<Transform>(true))
            {
                child.gameObject.constructing = false;
            }
            EngineLoop.RefreshActivation(clone);
            return map[original];
        }

        private static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform.GetType(), true);
            map[source] = copy;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfRaw = source.activeSelf;
            copy.hideFlags = source.hideFlags;
            source.transform.CopyStateTo(copy.transform);
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component cc = copy.AddComponentRaw(c.GetType());
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneHierarchy(child.gameObject, map);
                childCopy.transform.SetParentRaw(copy.transform);
            }
            return copy;
        }

        private static bool IsCoreType(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(ScriptableObject);
        }

        /// <summary>Copies fields as Unity's serializer would: stand-in types copy all their state, game types their serialized fields.</summary>
        internal static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour)
            {
                ((Behaviour)to).enabledRaw = ((Behaviour)from).enabledRaw;
            }
            Assembly stubs = typeof(Object).Assembly;
            for (Type t = from.GetType(); t != null && !IsCoreType(t); t = t.BaseType)
            {
                bool stubType = t.Assembly == stubs;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly && !stubType)
                    {
                        continue;
                    }
                    if (stubType)
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map, true));
                    }
                    else if (IsSerialized(f))
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map, false));
                    }
                }
            }
        }

        /// <summary>
        /// Gives null serialized fields the values Unity's serializer gives a new script: "" for
        /// strings, empty arrays and lists, and new instances of serializable classes and events.
        /// </summary>
        internal static void FillSerializedDefaults(object target, int depth)
        {
            if (depth > 7)
            {
                return;
            }
            for (Type t = target.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.GetValue(target) != null || !IsSerialized(f) || typeof(Object).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    Type ft = f.FieldType;
                    if (ft == typeof(string))
                    {
                        f.SetValue(target, string.Empty);
                    }
                    else if (ft.IsArray)
                    {
                        f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    }
                    else if (!ft.IsValueType && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        object value = Activator.CreateInstance(ft);
                        f.SetValue(target, value);
                        if (!(value is System.Collections.IList))
                        {
                            FillSerializedDefaults(value, depth + 1);
                        }
                    }
                }
            }
        }

        private static bool IsSerialized(FieldInfo f)
        {
            if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly)
            {
                return false;
            }
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
            {
                return false;
            }
            return IsSerializableType(f.FieldType);
        }

        private static bool IsSerializableType(Type t)
        {
            // Every value type counts as serialized here. Unity's serializer takes a custom struct
            // only when it is marked [Serializable].
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType)
            {
                return true;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (typeof(Delegate).IsAssignableFrom(t))
            {
                return false;
            }
            if (t.IsArray)
            {
                // An array of lists or of arrays also passes this check and the list check below.
                // Unity's serializer does not serialize such nested collections.
                return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableType(t.GetGenericArguments()[0]);
            }
            // Any concrete class marked [Serializable] passes here, including .NET collections
            // such as Dictionary, which Unity's serializer skips.
            return !t.IsAbstract && !t.IsInterface && t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, bool shallow)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            // A copy keeps no listeners added by code, as in Unity.
            if (value is UnityEngine.Events.UnityEventBase)
            {
                // The new event has no persistent listeners either. Unity keeps an event's
                // serialized listeners in the copy.
                return Activator.CreateInstance(value.GetType());
            }
            Object o = value as Object;
            if ((object)o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (value is Array)
            {
                Array a = (Array)value;
                if (a.Rank != 1)
                {
                    return a.Clone();
                }
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    copy.SetValue(CopyValue(a.GetValue(i), map, shallow), i);
                }
                return copy;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    list.Add(CopyValue(item, map, shallow));
                }
                return list;
            }
            if (shallow || typeof(Delegate).IsAssignableFrom(type) || !type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == typeof(Object).Assembly)
            {
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
                {
                    return Activator.CreateInstance(type, value);
                }
                return value;
            }
            object clone = type.GetConstructor(Type.EmptyTypes) != null
                ? Activator.CreateInstance(type)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f))
                    {
                        f.SetValue(clone, CopyValue(f.GetValue(value), map, false));
                    }
                }
            }
            return clone;
        }

        #endregion
    }
}
