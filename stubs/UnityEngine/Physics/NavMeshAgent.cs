// Stand-in for UnityEngine.AI (Unity engine AI module): NavMeshAgent and NavMesh.
using System;

namespace UnityEngine.AI
{
    /// <summary>State of an agent's path.</summary>
    public enum NavMeshPathStatus
    {
        PathComplete = 0,
        PathPartial = 1,
        PathInvalid = 2
    }

    /// <summary>Avoidance quality (state only).</summary>
    public enum ObstacleAvoidanceType
    {
        NoObstacleAvoidance = 0,
        LowQualityObstacleAvoidance = 1,
        MedQualityObstacleAvoidance = 2,
        GoodQualityObstacleAvoidance = 3,
        HighQualityObstacleAvoidance = 4
    }

    /// <summary>Where a nav mesh query landed.</summary>
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public int mask { get; set; }
        public bool hit { get; set; }
    }

    /// <summary>The nav mesh. No mesh is baked here, so the whole world is walkable.</summary>
    public static class NavMesh
    {
        public const int AllAreas = -1;

    }

    /// <summary>
    /// An agent that moves in a straight line to its destination at its speed, turning towards
    /// where it goes at its angular speed, and stops within its stopping distance. It is advanced
    /// by the physics step.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        private Vector3 m_Destination;
        private bool m_HasPath;
        private Vector3 m_Velocity;

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public bool autoBraking { get; set; } = true;
        public bool autoRepath { get; set; } = true;
        public bool autoTraverseOffMeshLink { get; set; } = true;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float baseOffset { get; set; }
        public int areaMask { get; set; } = NavMesh.AllAreas;
        public int avoidancePriority { get; set; } = 50;
        public ObstacleAvoidanceType obstacleAvoidanceType { get; set; } = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public bool updateUpAxis { get; set; } = true;
        public bool isStopped { get; set; }

        /// <summary>Where the agent would be; it is the transform's position while updatePosition is on.</summary>
        public Vector3 nextPosition { get; set; }

        public Vector3 destination
        {
            get { return m_HasPath ? m_Destination : transform.position; }
            set { SetDestination(value); }
        }

        public bool hasPath { get { return m_HasPath; } }
        /// <summary>
        /// In this stub, paths are always ready and complete (pathPending false, pathStatus
        /// PathComplete), unlike Unity, which computes paths over several frames and can report
        /// partial or invalid paths.
        /// </summary>
        public bool pathPending { get { return false; } }
        public bool isPathStale { get { return false; } }
        /// <summary>
        /// Any active and enabled agent counts as on the nav mesh here, unlike Unity, which
        /// requires the agent to be placed on a baked nav mesh.
        /// </summary>
        public bool isOnNavMesh { get { return isActiveAndEnabled; } }
        public bool isOnOffMeshLink { get { return false; } }
        public NavMeshPathStatus pathStatus { get { return NavMeshPathStatus.PathComplete; } }
        public Vector3 steeringTarget { get { return destination; } }

        /// <summary>Straight-line distance left to the destination; 0 without a path.</summary>
        public float remainingDistance
        {
            get { return m_HasPath ? Vector3.Distance(AgentPosition, m_Destination) : 0f; }
        }

        public Vector3 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        public Vector3 desiredVelocity
        {
            get
            {
                if (!m_HasPath || isStopped)
                {
                    return Vector3.zero;
                }
                Vector3 toGo = m_Destination - AgentPosition;
                return toGo.magnitude > stoppingDistance ? toGo.normalized * speed : Vector3.zero;
            }
        }

        private Vector3 AgentPosition
        {
            get { return updatePosition ? transform.position : nextPosition; }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        public void Move(Vector3 offset)
        {
            if (updatePosition)
            {
                transform.position += offset;
            }
            nextPosition += offset;
        }

        public void Stop()
        {
            isStopped = true;
        }

        public void Resume()
        {
            isStopped = false;
        }

        /// <summary>Advances every enabled agent on an active object by one step.</summary>
        internal static void StepAll(float dt)
        {
            foreach (NavMeshAgent agent in Object.FindObjectsOfType<NavMeshAgent>())
            {
                if (agent != null && agent.isActiveAndEnabled)
                {
                    agent.Step(dt);
                }
            }
        }

        private void Step(float dt)
        {
            if (updatePosition)
            {
                nextPosition = transform.position;
            }
            if (!m_HasPath || isStopped || dt <= 0f)
            {
                m_Velocity = Vector3.zero;
                return;
            }
            Vector3 toGo = m_Destination - nextPosition;
            float left = toGo.magnitude - stoppingDistance;
            if (left <= 0f)
            {
                m_Velocity = Vector3.zero;
                return;
            }
            Vector3 dir = toGo / toGo.magnitude;
            // The stub moves straight towards the destination at full speed from the first step
            // and ignores acceleration, autoBraking and avoidance, unlike Unity, which follows the
            // path across the nav mesh and accelerates and brakes.
            float move = Math.Min(speed * dt, left);
            m_Velocity = dir * (move / dt);
            nextPosition += dir * move;
            if (updatePosition)
            {
                transform.position = nextPosition;
            }
            Vector3 flat = new Vector3(dir.x, 0f, dir.z);
            if (updateRotation && flat.sqrMagnitude > 1e-8f)
            {
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * dt);
            }
        }
    }
}
