// Stand-in for UnityEngine.AI.NavMeshAgent (engine navigation): walks its transform in a straight line to the
// destination at its speed each frame, while enabled and not stopped, and keeps its baseOffset above the path.
namespace UnityEngine.AI
{
    /// <summary>
    /// Reaches full speed at once and turns at once to face each step. angularSpeed and
    /// acceleration are never read, unlike Unity's agent, where both limit how fast it turns and
    /// speeds up.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float acceleration = 8f;
        public float stoppingDistance;
        public float baseOffset;
        public bool isStopped;

        Vector3 target;
        bool pathSet;
        Vector3 currentVelocity;
        // The offset last added to the transform, so the position on the path can be read back.
        float appliedOffset;

        public Vector3 destination
        {
            get { return target; }
            set { SetDestination(value); }
        }

        public bool hasPath
        {
            get { return pathSet; }
        }

        public bool pathPending
        {
            // A path is never pending here, since it is set as soon as SetDestination is called,
            // while Unity's agent may take frames to compute one.
            get { return false; }
        }

        public bool isOnNavMesh
        {
            get { return true; }
        }

        public Vector3 velocity
        {
            get { return currentVelocity; }
        }

        public float remainingDistance
        {
            get { return pathSet ? Vector3.Distance(PathPosition(), target) : 0f; }
        }

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            pathSet = true;
            return true;
        }

        public void Stop()
        {
            isStopped = true;
            currentVelocity = Vector3.zero;
        }

        public void Resume()
        {
            isStopped = false;
        }

        public bool Warp(Vector3 newPosition)
        {
            pathSet = false;
            currentVelocity = Vector3.zero;
            transform.position = newPosition + Vector3.up * baseOffset;
            appliedOffset = baseOffset;
            return true;
        }

        Vector3 PathPosition()
        {
            return transform.position - Vector3.up * appliedOffset;
        }

        void Update()
        {
            Vector3 position = PathPosition();
            currentVelocity = Vector3.zero;
            if (pathSet && !isStopped && Vector3.Distance(position, target) > stoppingDistance)
            {
                Vector3 next = Vector3.MoveTowards(position, target, speed * Time.deltaTime);
                if (Time.deltaTime > 0f)
                {
                    currentVelocity = (next - position) / Time.deltaTime;
                }
                Vector3 facing = new Vector3(next.x - position.x, 0f, next.z - position.z);
                if (facing != Vector3.zero)
                {
                    transform.rotation = Quaternion.LookRotation(facing);
                }
                position = next;
            }
            transform.position = position + Vector3.up * baseOffset;
            appliedOffset = baseOffset;
        }
    }
}
