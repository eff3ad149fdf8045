// Stand-in for Behavior Designer (Opsive): tree and global variable stores.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// The named variables of a tree, an external tree or the global variables.
    /// </summary>
    [Serializable]
    internal class VariableSet
    {
        public List<SharedVariable> Variables = new List<SharedVariable>();

        public SharedVariable Get(string name)
        {
            if (name == null)
            {
                return null;
            }
            foreach (SharedVariable v in Variables)
            {
                if (v != null && v.Name == name)
                {
                    return v;
                }
            }
            return null;
        }

        /// <summary>
        /// An existing variable of the name takes item's value, so what is bound to it sees the
        /// change; otherwise item joins under the name.
        /// </summary>
        public void Set(string name, SharedVariable item)
        {
            if (item == null)
            {
                return;
            }
            SharedVariable existing = Get(name);
            if (existing == null)
            {
                item.Name = name;
                Variables.Add(item);
            }
            else if (existing.GetType() != item.GetType())
            {
                Debug.LogError("Error: unable to set SharedVariable " + name + ": the type " + item.GetType().Name
                    + " does not match the existing type " + existing.GetType().Name);
            }
            else if (!ReferenceEquals(existing, item))
            {
                existing.SetValue(item.GetValue());
            }
        }

        public void SetValue(string name, object value)
        {
            SharedVariable existing = Get(name);
            if (existing != null)
            {
                if (value is SharedVariable shared)
                {
                    existing.SetValue(shared.GetValue());
                }
                else
                {
                    existing.SetValue(value);
                }
            }
            else if (value is SharedVariable shared)
            {
                SharedVariable added = (SharedVariable)Activator.CreateInstance(shared.GetType());
                added.SetValue(shared.GetValue());
                added.IsShared = true;
                Set(name, added);
            }
            else
            {
                Debug.LogError("Error: No variable exists with name " + name);
            }
        }

        /// <summary>Copies of every variable, so two owners do not share them.</summary>
        public VariableSet Copy()
        {
            VariableSet copy = new VariableSet();
            foreach (SharedVariable v in Variables)
            {
                if (v != null)
                {
                    copy.Variables.Add(v.Copy());
                }
            }
            return copy;
        }
    }

    /// <summary>
    /// The variables every tree can read; tasks bind to them by name when IsGlobal.
    /// </summary>
    public class GlobalVariables : ScriptableObject
    {
        private static GlobalVariables instance;

        private VariableSet variables = new VariableSet();

        public static GlobalVariables Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = CreateInstance<GlobalVariables>();
                }
                return instance;
            }
        }

        public SharedVariable GetVariable(string name)
        {
            return variables.Get(name);
        }

        public void SetVariable(string name, SharedVariable sharedVariable)
        {
            variables.Set(name, sharedVariable);
        }

        public void SetVariableValue(string name, object value)
        {
            variables.SetValue(name, value);
        }
    }

    /// <summary>
    /// A tree made as an asset: its tasks and variables, taken by each behavior it is given to.
    /// </summary>
    public abstract class ExternalBehavior : ScriptableObject
    {
        /// <summary>The tasks, in the order the tree runs them.</summary>
        public List<BehaviorDesigner.Runtime.Tasks.Task> Tasks = new List<BehaviorDesigner.Runtime.Tasks.Task>();

        private VariableSet variables = new VariableSet();

        internal VariableSet VariableSet
        {
            get { return variables; }
        }

        public SharedVariable GetVariable(string name)
        {
            return variables.Get(name);
        }

        public void SetVariable(string name, SharedVariable item)
        {
            variables.Set(name, item);
        }

        public void SetVariableValue(string name, object value)
        {
            variables.SetValue(name, value);
        }
    }

    /// <summary>
    /// The external tree asset type.
    /// </summary>
    public class ExternalBehaviorTree : ExternalBehavior
    {
    }
}
