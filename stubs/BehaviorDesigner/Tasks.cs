// Stand-in for Behavior Designer (Opsive): tasks, task status and task attributes.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    /// <summary>
    /// What a task reports from OnUpdate.
    /// </summary>
    public enum TaskStatus
    {
        Inactive,
        Failure,
        Success,
        Running
    }

    /// <summary>
    /// A node of a behavior tree; its owner calls OnAwake once, OnStart when the tree starts,
    /// OnUpdate each frame and OnEnd when the tree stops.
    /// </summary>
    [Serializable]
    public abstract class Task
    {
        protected GameObject gameObject;

        protected Transform transform;

        /// <summary>The behavior running this task.</summary>
        public Behavior Owner { get; set; }

        internal bool Awoken;

        public virtual void OnAwake()
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }

        public virtual void OnFixedUpdate()
        {
        }

        public virtual void OnEnd()
        {
        }

        public virtual void OnReset()
        {
        }

        public virtual void OnDrawGizmos()
        {
        }

        protected T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>Runs the routine on the owning behavior.</summary>
        protected Coroutine StartCoroutine(IEnumerator routine)
        {
            return Owner.StartCoroutine(routine);
        }

        protected void StopCoroutine(IEnumerator routine)
        {
            Owner.StopCoroutine(routine);
        }

        protected void StopAllCoroutines()
        {
            Owner.StopAllCoroutines();
        }

        /// <summary>Gives the task to an owner, before OnAwake.</summary>
        internal void Attach(Behavior owner)
        {
            Owner = owner;
            gameObject = owner.gameObject;
            transform = owner.transform;
        }

        /// <summary>A copy with its own shared variables, for a second owner.</summary>
        internal Task Copy()
        {
            Task copy = (Task)MemberwiseClone();
            copy.Owner = null;
            copy.Awoken = false;
            for (Type t = GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.GetValue(this) is SharedVariable v)
                    {
                        f.SetValue(copy, v.Copy());
                    }
                }
            }
            return copy;
        }
    }

    /// <summary>A task that acts.</summary>
    public abstract class Action : Task
    {
    }

    /// <summary>A task that checks.</summary>
    public abstract class Conditional : Task
    {
    }

    /// <summary>The task's category in the editor.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class TaskCategoryAttribute : Attribute
    {
        public TaskCategoryAttribute(string category)
        {
            Category = category;
        }

        public string Category { get; private set; }
    }

    /// <summary>The task's description in the editor.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class TaskDescriptionAttribute : Attribute
    {
        public TaskDescriptionAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; private set; }
    }

    /// <summary>The task's icon in the editor.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class TaskIconAttribute : Attribute
    {
        public TaskIconAttribute(string iconPath)
        {
            IconPath = iconPath;
        }

        public string IconPath { get; private set; }
    }

    /// <summary>The task's documentation link.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class HelpURLAttribute : Attribute
    {
        public HelpURLAttribute(string url)
        {
            URL = url;
        }

        public string URL { get; private set; }
    }

    /// <summary>A task field's tooltip in the editor.</summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
            Tooltip = tooltip;
        }

        public string Tooltip { get; private set; }
    }

    /// <summary>
    /// Runs external trees in its place: when a tree loads, this task is replaced by the tasks
    /// of the trees it names.
    /// </summary>
    public abstract class BehaviorReference : Action
    {
        public ExternalBehavior[] externalBehaviors;

        public virtual ExternalBehavior[] GetExternalBehaviors()
        {
            return externalBehaviors;
        }

        public override void OnReset()
        {
            externalBehaviors = null;
        }
    }
}

namespace BehaviorDesigner.Runtime.Tasks.Unity.UnityGameObject
{
    /// <summary>
    /// The built-in task that the editor-made trees use to call the game's scripts: sends the
    /// message, with the value, to the target (the task's own object when none).
    /// </summary>
    public class SendMessage : Action
    {
        public SharedGameObject targetGameObject;

        public SharedString message;

        public SharedGameObject value;

        public override TaskStatus OnUpdate()
        {
            GameObject target = targetGameObject.Value != null ? targetGameObject.Value : gameObject;
            if (value.Value != null)
            {
                target.SendMessage(message.Value, value.Value);
            }
            else
            {
                target.SendMessage(message.Value);
            }
            return TaskStatus.Success;
        }
    }
}

namespace BehaviorDesigner.Runtime.Tactical
{
    /// <summary>
    /// Something the tactical tasks can damage.
    /// </summary>
    public interface IDamageable
    {
        void Damage(float amount);

        bool IsAlive();
    }
}
