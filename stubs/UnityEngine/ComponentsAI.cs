// Stand-in for UnityEngine.AI (NavMeshAgent, NavMesh, NavMeshData, obstacles, links, paths): keeps what the game sets and
// gives it back. The nav mesh is the walkable triangles of the NavMeshData a scene adds: they are its triangulation, and a
// position samples to the nearest point on them (as an agent's destination does); a path is a straight line, along which
// an enabled agent moves its object each frame at its speed.
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus
    {
        PathComplete = 0,
        PathPartial = 1,
        PathInvalid = 2
    }

    public enum NavMeshObstacleShape
    {
        Capsule = 0,
        Box = 1
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    public class NavMeshPath
    {
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
        public Vector3[] corners { get; internal set; } = new Vector3[0];
    }

    public struct NavMeshTriangulation
    {
        public Vector3[] vertices;
        public int[] indices;
    }

    public struct OffMeshLinkData
    {
        public Vector3 startPos { get; set; }
        public Vector3 endPos { get; set; }
    }

    // A baked nav mesh as a scene holds it: its triangles, all in the Walkable area.
    public class NavMeshData : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] indices = new int[0];
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        static readonly List<NavMeshData> s_data = new List<NavMeshData>();

        // Unity hands back an instance to remove it by; the game never removes one.
        public static void AddNavMeshData(NavMeshData navMeshData)
        {
            s_data.Add(navMeshData);
        }

        internal static void ResetAll()
        {
            s_data.Clear();
        }

        // The nearest point on the nav mesh within maxDistance; false when there is none.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = default(NavMeshHit);
            float best = maxDistance * maxDistance;
            bool found = false;
            NavMeshTriangulation mesh = CalculateTriangulation();
            for (int i = 0; (areaMask & 1) != 0 && i + 2 < mesh.indices.Length; i += 3)
            {
                Vector3 point = NearestOnTriangle(sourcePosition, mesh.vertices[mesh.indices[i]], mesh.vertices[mesh.indices[i + 1]], mesh.vertices[mesh.indices[i + 2]]);
                float distance = (point - sourcePosition).sqrMagnitude;
                if (distance <= best)
                {
                    best = distance;
                    hit = new NavMeshHit { position = point };
                    found = true;
                }
            }
            return found;
        }

        // The point of triangle abc nearest to p: inside it, on an edge or at a corner.
        static Vector3 NearestOnTriangle(Vector3 p, Vector3 a, Vector3 b, Vector3 c)
        {
            Vector3 normal = Vector3.Cross(b - a, c - a);
            if (normal.sqrMagnitude > 0f)
            {
                Vector3 projected = p - normal * (Vector3.Dot(p - a, normal) / normal.sqrMagnitude);
                if (Vector3.Dot(Vector3.Cross(b - a, projected - a), normal) >= 0f
                    && Vector3.Dot(Vector3.Cross(c - b, projected - b), normal) >= 0f
                    && Vector3.Dot(Vector3.Cross(a - c, projected - c), normal) >= 0f)
                {
                    return projected;
                }
            }
            Vector3 nearest = NearestOnSegment(p, a, b);
            foreach (Vector3 candidate in new[] { NearestOnSegment(p, b, c), NearestOnSegment(p, c, a) })
            {
                if ((candidate - p).sqrMagnitude < (nearest - p).sqrMagnitude) nearest = candidate;
            }
            return nearest;
        }

        static Vector3 NearestOnSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a;
            float t = ab.sqrMagnitude > 0f ? Mathf.Clamp01(Vector3.Dot(p - a, ab) / ab.sqrMagnitude) : 0f;
            return a + ab * t;
        }

        // A complete, straight path from the source to the target.
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.corners = new[] { sourcePosition, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }

        // Every added nav mesh's triangles, their indices shifted to the joined vertex list.
        public static NavMeshTriangulation CalculateTriangulation()
        {
            var vertices = new List<Vector3>();
            var indices = new List<int>();
            foreach (NavMeshData data in s_data)
            {
                foreach (int index in data.indices) indices.Add(vertices.Count + index);
                vertices.AddRange(data.vertices);
            }
            return new NavMeshTriangulation { vertices = vertices.ToArray(), indices = indices.ToArray() };
        }

        // Unity's three built-in areas; any other name is unknown.
        public static int GetAreaFromName(string areaName)
        {
            switch (areaName)
            {
                case "Walkable":
                    return 0;
                case "Not Walkable":
                    return 1;
                case "Jump":
                    return 2;
                default:
                    return -1;
            }
        }
    }

    public class NavMeshAgent : Behaviour
    {
        private Vector3 m_destination;
        private bool m_hasPath;
        [System.NonSerialized]
        private NavMeshPath m_path = new NavMeshPath();

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float stoppingDistance { get; set; }
        public Vector3 velocity { get; set; }
        public bool isStopped { get; set; }
        public bool updateRotation { get; set; } = true;
        public bool autoTraverseOffMeshLink { get; set; } = true;
        public OffMeshLinkData currentOffMeshLinkData { get; private set; }

        public bool isOnNavMesh
        {
            get { return isActiveAndEnabled; }
        }

        public bool isOnOffMeshLink
        {
            get { return false; }
        }

        public bool pathPending
        {
            get { return false; }
        }

        // Straight-line distance to the destination while there is a path, else 0.
        public float remainingDistance
        {
            get { return m_hasPath ? Vector3.Distance(transform.position, m_destination) : 0f; }
        }

        public NavMeshPathStatus pathStatus
        {
            get { return m_path.status; }
        }

        public NavMeshPath path
        {
            get
            {
                return m_path;
            }
            set
            {
                m_path = new NavMeshPath { status = value.status, corners = (Vector3[])value.corners.Clone() };
                m_hasPath = value.corners.Length > 0;
                if (m_hasPath)
                {
                    m_destination = value.corners[value.corners.Length - 1];
                }
            }
        }

        // The destination is the nearest point of the nav mesh, where a scene has one.
        public bool SetDestination(Vector3 target)
        {
            NavMeshHit hit;
            if (NavMesh.SamplePosition(target, out hit, float.PositiveInfinity, NavMesh.AllAreas)) target = hit.position;
            NavMesh.CalculatePath(transform.position, target, NavMesh.AllAreas, m_path);
            m_destination = target;
            m_hasPath = true;
            return true;
        }

        // As the engine's does, an agent enabled again is no longer stopped and has no path.
        void OnEnable()
        {
            isStopped = false;
            ResetPath();
        }

        public void ResetPath()
        {
            m_path = new NavMeshPath();
            m_hasPath = false;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            ResetPath();
            return true;
        }

        public void CompleteOffMeshLink()
        {
        }

        // The frame's move: while enabled, with a path and not stopped, toward the destination at its speed until within
        // stoppingDistance, turning at its angular speed to where it goes when updateRotation is on; velocity is the move.
        internal void Move(float deltaTime)
        {
            Vector3 from = transform.position;
            float remaining = remainingDistance;
            if (isActiveAndEnabled && m_hasPath && !isStopped && remaining > stoppingDistance)
            {
                transform.position = Vector3.MoveTowards(from, m_destination, Mathf.Min(speed * deltaTime, remaining - stoppingDistance));
                Vector3 heading = m_destination - from;
                heading.y = 0f;
                if (updateRotation && heading != Vector3.zero)
                {
                    transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(heading), angularSpeed * deltaTime);
                }
            }
            velocity = deltaTime > 0f ? (transform.position - from) / deltaTime : Vector3.zero;
        }
    }

    public class NavMeshObstacle : Behaviour
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public NavMeshObstacleShape shape { get; set; } = NavMeshObstacleShape.Capsule;
    }

    public class OffMeshLink : Behaviour
    {
        public Transform startTransform { get; set; }
        public Transform endTransform { get; set; }
    }
}
