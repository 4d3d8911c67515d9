// Plain stand-in for the Unity engine's navigation: an agent walks straight (horizontally) towards
// its destination at its speed, facing where it goes, and stops at its stopping distance.
using UnityEngine;

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    public sealed class NavMeshPath
    {
        public NavMeshPathStatus status;
        public Vector3[] corners = new Vector3[0];
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, stoppingDistance;
        [System.NonSerialized] Vector3 target;
        public bool hasPath { get; private set; }
        /// <summary>
        /// Always reports a complete path here, even with no path set, whereas Unity reports the
        /// real status of the agent's current path.
        /// </summary>
        public NavMeshPathStatus pathStatus => NavMeshPathStatus.PathComplete;
        public Vector3 destination { get => target; set => SetDestination(value); }
        public Vector3 velocity { get; private set; }
        public float remainingDistance => hasPath ? Flat(target - transform.position).magnitude : 0f;

        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0, v.z);

        public bool SetDestination(Vector3 point)
        {
            if (!isActiveAndEnabled) { Debug.LogError("\"SetDestination\" can only be called on an active agent."); return false; }
            target = point;
            hasPath = true;
            return true;
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.status = NavMeshPathStatus.PathComplete;
            // Any target gives a complete two-corner straight path with no navmesh check, whereas
            // Unity can return a partial or invalid path or false.
            path.corners = new[] { transform.position, targetPosition };
            return true;
        }

        public bool SetPath(NavMeshPath path)
        {
            if (path.corners.Length == 0) { ResetPath(); return false; }
            return SetDestination(path.corners[path.corners.Length - 1]);
        }

        public void ResetPath() { hasPath = false; velocity = Vector3.zero; }

        internal void Step(float dt)
        {
            velocity = Vector3.zero;
            if (!isActiveAndEnabled || !hasPath) return;
            var to = Flat(target - transform.position);
            float dist = to.magnitude;
            if (dist <= Mathf.Max(stoppingDistance, 0.01f)) return;
            float step = Mathf.Min(speed * dt, dist);
            var dir = to / dist;
            transform.position += dir * step;
            transform.rotation = Quaternion.LookRotation(dir);
            velocity = dir * speed;
        }
    }
}
