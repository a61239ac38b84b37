// Stand-in for UnityEngine.AI (NavMeshAgent, NavMesh, obstacles, links, paths): keeps what the game sets and gives it back; agents do not move by themselves and every point is on the nav mesh.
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

    public static class NavMesh
    {
        public const int AllAreas = -1;

        // Every position counts as on the nav mesh, so the sample is the position itself.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }

        // A complete, straight path from the source to the target.
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.corners = new[] { sourcePosition, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }

        public static NavMeshTriangulation CalculateTriangulation()
        {
            return new NavMeshTriangulation { vertices = new Vector3[0], indices = new int[0] };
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

        public bool SetDestination(Vector3 target)
        {
            NavMesh.CalculatePath(transform.position, target, NavMesh.AllAreas, m_path);
            m_destination = target;
            m_hasPath = true;
            return true;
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
