// Stand-in for UnityEngine.SphereCollider (engine physics): a sphere shape given by center and radius, tested as its box.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override void GetLocalBox(out Vector3 center, out Vector3 size)
        {
            center = this.center;
            size = Vector3.one * (radius * 2f);
        }
    }
}
