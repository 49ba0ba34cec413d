// Stand-in for UnityEngine.Collider (engine physics): the enabled and trigger flags and world bounds taken from the transform.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Bounds bounds
        {
            get
            {
                Vector3 center;
                Vector3 size;
                GetLocalBox(out center, out size);
                return WorldBounds(center, size);
            }
        }

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        // The shape as a box in the object's own space; each collider type gives its own.
        internal virtual void GetLocalBox(out Vector3 center, out Vector3 size)
        {
            center = Vector3.zero;
            size = Vector3.zero;
        }

        // Axis-aligned world box around the eight transformed corners of the local box.
        Bounds WorldBounds(Vector3 center, Vector3 size)
        {
            Vector3 half = size * 0.5f;
            Vector3 min = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
            Vector3 max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
                Vector3 world = transform.TransformPoint(corner);
                min = Vector3.Min(min, world);
                max = Vector3.Max(max, world);
            }
            Bounds result = new Bounds();
            result.SetMinMax(min, max);
            return result;
        }
    }
}
