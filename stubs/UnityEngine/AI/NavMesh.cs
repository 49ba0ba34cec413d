// Stand-in for UnityEngine.AI.NavMesh, NavMeshPath, NavMeshPathStatus and NavMeshHit (engine navigation): the whole
// world counts as one open mesh, so every path is the straight line and no ray meets an edge.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus
    {
        PathComplete = 0,
        PathPartial = 1,
        PathInvalid = 2
    }

    public class NavMeshPath
    {
        public NavMeshPathStatus status = NavMeshPathStatus.PathInvalid;
        public Vector3[] corners = new Vector3[0];
    }

    public struct NavMeshHit
    {
        public Vector3 position;
        public float distance;
    }

    public static class NavMesh
    {
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.corners = new Vector3[] { sourcePosition, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }

        // No edge lies between the points: false, with the hit at the target.
        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
        {
            hit = new NavMeshHit();
            hit.position = targetPosition;
            hit.distance = Vector3.Distance(sourcePosition, targetPosition);
            return false;
        }

        // The open mesh has no edge to find.
        public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask)
        {
            hit = new NavMeshHit();
            hit.position = sourcePosition;
            hit.distance = float.PositiveInfinity;
            return false;
        }
    }
}
