// Stand-in for UnityEngine.CapsuleCollider (engine physics): a capsule shape (center, radius, height, axis), tested as its box.
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        internal override void GetLocalBox(out Vector3 center, out Vector3 size)
        {
            center = this.center;
            size = CapsuleBox(radius, height, direction);
        }

        // Width 2r across the axis, the height (at least 2r) along it; direction 0 = X, 1 = Y, 2 = Z.
        internal static Vector3 CapsuleBox(float radius, float height, int direction)
        {
            Vector3 size = Vector3.one * (radius * 2f);
            size[direction] = Mathf.Max(height, radius * 2f);
            return size;
        }
    }
}
