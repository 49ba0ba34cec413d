// Stand-in for UnityEngine.Rigidbody, ForceMode and RigidbodyConstraints (engine physics): keeps velocity,
// collects forces until the next physics step, where Physics.Simulate applies them with gravity.
namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    [System.Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;

        // Forces (per second) and velocity changes waiting for the next step.
        Vector3 pendingAcceleration;
        Vector3 pendingVelocityChange;

        public void AddForce(Vector3 force)
        {
            AddForce(force, ForceMode.Force);
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force:
                    pendingAcceleration += force / mass;
                    break;
                case ForceMode.Acceleration:
                    pendingAcceleration += force;
                    break;
                case ForceMode.Impulse:
                    pendingVelocityChange += force / mass;
                    break;
                case ForceMode.VelocityChange:
                    pendingVelocityChange += force;
                    break;
            }
        }

        public void AddRelativeForce(float x, float y, float z, ForceMode mode)
        {
            AddForce(transform.TransformDirection(new Vector3(x, y, z)), mode);
        }

        // One physics step: forces, gravity, frozen axes, then the move. Kinematic bodies drop their forces and stay put.
        internal void Step(float step)
        {
            if (!isKinematic)
            {
                velocity += pendingVelocityChange + pendingAcceleration * step;
                if (useGravity)
                {
                    velocity += Physics.gravity * step;
                }
                // Only position freezes act here. The stub has no rotation, so the FreezeRotation
                // flags change nothing, whereas in Unity they stop the body turning about those
                // axes.
                if ((constraints & RigidbodyConstraints.FreezePositionX) != 0)
                {
                    velocity.x = 0f;
                }
                if ((constraints & RigidbodyConstraints.FreezePositionY) != 0)
                {
                    velocity.y = 0f;
                }
                if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0)
                {
                    velocity.z = 0f;
                }
                transform.position += velocity * step;
            }
            pendingAcceleration = Vector3.zero;
            pendingVelocityChange = Vector3.zero;
        }
    }
}
