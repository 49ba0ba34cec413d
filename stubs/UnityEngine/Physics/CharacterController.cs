// Stand-in for UnityEngine.CharacterController (engine physics): an upright capsule collider with the controller's settings.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        public float slopeLimit = 45f;
        public float stepOffset = 0.3f;

        internal override void GetLocalBox(out Vector3 center, out Vector3 size)
        {
            center = this.center;
            size = CapsuleCollider.CapsuleBox(radius, height, 1);
        }
    }
}
