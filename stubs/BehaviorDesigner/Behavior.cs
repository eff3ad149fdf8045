// Stand-in for Behavior Designer (Opsive): Behavior and BehaviorTree components.
using System;
using System.Collections.Generic;
using System.Reflection;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using Task = BehaviorDesigner.Runtime.Tasks.Task;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// Runs its tasks while enabled: when it starts, each task is bound to the variables and
    /// gets OnAwake (once) and OnStart; then every Update the tasks get OnUpdate in order, as in a
    /// sequence, up to the first that fails: the tasks after it wait for a later frame.
    /// Disabling it ends the tasks (OnEnd); enabling it again starts them anew.
    /// </summary>
    public abstract class Behavior : MonoBehaviour
    {
        /// <summary>The tasks, in the order they run (the editor-made tree's tasks).</summary>
        public List<Task> Tasks = new List<Task>();

        private VariableSet variables = new VariableSet();

        private ExternalBehavior externalBehavior;

        private List<Task> running;

        /// <summary>
        /// The external tree this behavior runs; setting it takes copies of that tree's tasks
        /// and of the variables this behavior does not have yet, and restarts a running tree.
        /// </summary>
        public ExternalBehavior ExternalBehavior
        {
            get { return externalBehavior; }
            set
            {
                bool wasRunning = running != null;
                Stop();
                externalBehavior = value;
                Tasks = new List<Task>();
                if (value != null)
                {
                    foreach (Task task in value.Tasks)
                    {
                        if (task != null)
                        {
                            Tasks.Add(task.Copy());
                        }
                    }
                    foreach (SharedVariable v in value.VariableSet.Copy().Variables)
                    {
                        if (variables.Get(v.Name) == null)
                        {
                            variables.Variables.Add(v);
                        }
                    }
                }
                if (wasRunning && isActiveAndEnabled)
                {
                    Begin();
                }
            }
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

        /// <summary>
        /// A copied behavior (Instantiate) takes its own variables and tasks.
        /// </summary>
        private void Awake()
        {
            variables = variables.Copy();
            List<Task> own = new List<Task>();
            foreach (Task task in Tasks)
            {
                if (task != null)
                {
                    own.Add(task.Copy());
                }
            }
            Tasks = own;
            running = null;
        }

        private void Update()
        {
            if (running == null)
            {
                Begin();
            }
            foreach (Task task in running.ToArray())
            {
                if (running == null || !isActiveAndEnabled)
                {
                    return;
                }
                if (task.OnUpdate() == TaskStatus.Failure)
                {
                    return;
                }
            }
        }

        private void OnDisable()
        {
            Stop();
        }

        private void Begin()
        {
            running = new List<Task>();
            Load(Tasks, running);
            foreach (Task task in running)
            {
                if (!task.Awoken)
                {
                    task.Awoken = true;
                    task.OnAwake();
                }
            }
            foreach (Task task in running)
            {
                task.OnStart();
            }
        }

        private void Stop()
        {
            if (running == null)
            {
                return;
            }
            List<Task> ended = running;
            running = null;
            foreach (Task task in ended)
            {
                task.OnEnd();
            }
        }

        /// <summary>
        /// Puts the tasks in run order, a BehaviorReference replaced by copies of the tasks of
        /// the trees it names, each attached to this behavior and bound to its variables.
        /// </summary>
        private void Load(List<Task> tasks, List<Task> into)
        {
            for (int i = 0; i < tasks.Count; i++)
            {
                Task task = tasks[i];
                if (task == null)
                {
                    continue;
                }
                if (task is BehaviorReference reference)
                {
                    List<Task> inlined = new List<Task>();
                    foreach (ExternalBehavior external in reference.GetExternalBehaviors() ?? new ExternalBehavior[0])
                    {
                        if (external == null)
                        {
                            continue;
                        }
                        foreach (SharedVariable v in external.VariableSet.Copy().Variables)
                        {
                            if (variables.Get(v.Name) == null)
                            {
                                variables.Variables.Add(v);
                            }
                        }
                        foreach (Task inner in external.Tasks)
                        {
                            if (inner != null)
                            {
                                inlined.Add(inner.Copy());
                            }
                        }
                    }
                    // The copies stay in place of the reference, so a restart runs them again.
                    tasks.RemoveAt(i);
                    tasks.InsertRange(i, inlined);
                    i--;
                    continue;
                }
                if (task.Owner != null && task.Owner != this)
                {
                    task = task.Copy();
                    tasks[i] = task;
                }
                task.Attach(this);
                Bind(task);
                into.Add(task);
            }
        }

        /// <summary>
        /// A task's shared fields: a missing one gets a new variable; one marked IsShared or
        /// IsGlobal is replaced by the tree's or the global variable of its Name, when there is one.
        /// </summary>
        private void Bind(Task task)
        {
            for (Type t = task.GetType(); t != null && t != typeof(Task); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!typeof(SharedVariable).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    SharedVariable v = (SharedVariable)f.GetValue(task);
                    if (v == null)
                    {
                        if (!f.FieldType.IsAbstract)
                        {
                            f.SetValue(task, Activator.CreateInstance(f.FieldType));
                        }
                        continue;
                    }
                    if (string.IsNullOrEmpty(v.Name) || (!v.IsShared && !v.IsGlobal))
                    {
                        continue;
                    }
                    SharedVariable bound = v.IsGlobal ? GlobalVariables.Instance.GetVariable(v.Name) : variables.Get(v.Name);
                    if (bound != null && f.FieldType.IsInstanceOfType(bound))
                    {
                        f.SetValue(task, bound);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The behavior tree component.
    /// </summary>
    public class BehaviorTree : Behavior
    {
    }
}
