// Stand-in for Behavior Designer Movement Pack (Opsive): NavMeshMovement.
using UnityEngine;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Movement
{
    /// <summary>
    /// Base of the movement tasks that steer the object's NavMeshAgent.
    /// </summary>
    public abstract class NavMeshMovement : Action
    {
        [Tooltip("The speed of the agent")]
        public SharedFloat speed = 10;

        [Tooltip("The angular speed of the agent")]
        public SharedFloat angularSpeed = 120;

        [Tooltip("The agent has arrived when the destination is less than the specified amount")]
        public SharedFloat arriveDistance = 0.2f;

        [Tooltip("Should the NavMeshAgent be stopped when the task ends?")]
        public SharedBool stopOnTaskEnd = true;

        [Tooltip("Should the NavMeshAgent rotation be updated when the task ends?")]
        public SharedBool updateRotation = true;

        protected NavMeshAgent navMeshAgent;

        public override void OnAwake()
        {
            navMeshAgent = GetComponent<NavMeshAgent>();
        }

        /// <summary>Gives the agent the task's speeds and lets it move.</summary>
        public override void OnStart()
        {
            navMeshAgent.speed = speed.Value;
            navMeshAgent.angularSpeed = angularSpeed.Value;
            navMeshAgent.isStopped = false;
            UpdateRotation(updateRotation.Value);
        }

        /// <summary>Sends the agent to the destination; false when it cannot go there.</summary>
        protected bool SetDestination(Vector3 destination)
        {
            navMeshAgent.isStopped = false;
            return navMeshAgent.SetDestination(destination);
        }

        protected void UpdateRotation(bool update)
        {
            navMeshAgent.updateRotation = update;
        }

        /// <summary>Halts the agent where it is.</summary>
        protected void Stop()
        {
            UpdateRotation(updateRotation.Value);
            if (navMeshAgent.hasPath)
            {
                navMeshAgent.isStopped = true;
            }
        }

        public override void OnEnd()
        {
            if (stopOnTaskEnd.Value)
            {
                Stop();
            }
            else
            {
                UpdateRotation(true);
            }
        }

        public override void OnReset()
        {
            speed = 10;
            angularSpeed = 120;
            arriveDistance = 1;
            stopOnTaskEnd = true;
        }
    }
}
