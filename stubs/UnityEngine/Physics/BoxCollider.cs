// Stand-in for UnityEngine.BoxCollider (engine physics): a box shape given by center and size.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override void GetLocalBox(out Vector3 center, out Vector3 size)
        {
            center = this.center;
            size = this.size;
        }
    }
}
