// Stand-in for UnityEngine.Collision (engine physics): the other side of a contact, passed to OnCollisionEnter.
namespace UnityEngine
{
    public class Collision
    {
        public Collider collider { get; }

        internal Collision(Collider other)
        {
            collider = other;
        }

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }

        public Transform transform
        {
            get { return collider.transform; }
        }
    }
}
