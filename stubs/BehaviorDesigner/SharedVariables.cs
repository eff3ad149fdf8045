// Stand-in for Behavior Designer (Opsive): shared variables.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// A named value that tasks, trees and the global variables share by reference.
    /// </summary>
    [Serializable]
    public abstract class SharedVariable
    {
        /// <summary>The variable's name in its tree or in the global variables.</summary>
        public string Name { get; set; }

        /// <summary>True when a task field is bound by Name to its tree's variable.</summary>
        public bool IsShared { get; set; }

        /// <summary>True when a task field is bound by Name to a global variable.</summary>
        public bool IsGlobal { get; set; }

        public abstract object GetValue();

        public abstract void SetValue(object value);

        /// <summary>Internal copy used when a tree takes its own variables or tasks.</summary>
        internal SharedVariable Copy()
        {
            return (SharedVariable)MemberwiseClone();
        }
    }

    /// <summary>
    /// A shared variable holding a value of type T.
    /// </summary>
    [Serializable]
    public abstract class SharedVariable<T> : SharedVariable
    {
        [SerializeField]
        protected T mValue;

        public T Value
        {
            get { return mValue; }
            set { mValue = value; }
        }

        public override object GetValue()
        {
            return mValue;
        }

        public override void SetValue(object value)
        {
            mValue = value == null ? default(T) : (T)value;
        }

        public override string ToString()
        {
            return mValue == null ? "(null)" : mValue.ToString();
        }
    }

    /// <summary>Shared GameObject.</summary>
    [Serializable]
    public class SharedGameObject : SharedVariable<GameObject>
    {
        public static implicit operator SharedGameObject(GameObject value)
        {
            return new SharedGameObject { mValue = value };
        }
    }

    /// <summary>Shared Transform.</summary>
    [Serializable]
    public class SharedTransform : SharedVariable<Transform>
    {
        public static implicit operator SharedTransform(Transform value)
        {
            return new SharedTransform { mValue = value };
        }
    }

    /// <summary>Shared float.</summary>
    [Serializable]
    public class SharedFloat : SharedVariable<float>
    {
        public static implicit operator SharedFloat(float value)
        {
            return new SharedFloat { mValue = value };
        }
    }

    /// <summary>Shared int.</summary>
    [Serializable]
    public class SharedInt : SharedVariable<int>
    {
        public static implicit operator SharedInt(int value)
        {
            return new SharedInt { mValue = value };
        }
    }

    /// <summary>Shared bool.</summary>
    [Serializable]
    public class SharedBool : SharedVariable<bool>
    {
        public static implicit operator SharedBool(bool value)
        {
            return new SharedBool { mValue = value };
        }
    }

    /// <summary>Shared string.</summary>
    [Serializable]
    public class SharedString : SharedVariable<string>
    {
        public static implicit operator SharedString(string value)
        {
            return new SharedString { mValue = value };
        }
    }

    /// <summary>Shared list of GameObjects; starts as an empty list, as Unity deserialises it.</summary>
    [Serializable]
    public class SharedGameObjectList : SharedVariable<List<GameObject>>
    {
        public SharedGameObjectList()
        {
            mValue = new List<GameObject>();
        }

        public static implicit operator SharedGameObjectList(List<GameObject> value)
        {
            return new SharedGameObjectList { mValue = value };
        }
    }
}
