// Stand-in for UnityEngine.Physics (engine physics): ray and line queries against the colliders' world bounds,
// and the fixed step that moves rigidbodies and sends the trigger and collision messages.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        // Pairs that overlapped in the last step, keyed by instance ids (lower first).
        static Dictionary<(int, int), (Collider, Collider)> triggerPairs = new Dictionary<(int, int), (Collider, Collider)>();
        static HashSet<(int, int)> contactPairs = new HashSet<(int, int)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            bool found = false;
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                if (!collider.enabled || (layerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                float distance;
                Vector3 normal;
                if (HitBox(collider.bounds, origin, dir, out distance, out normal) && distance <= maxDistance && (!found || distance < hitInfo.distance))
                {
                    found = true;
                    hitInfo.collider = collider;
                    hitInfo.distance = distance;
                    hitInfo.point = origin + dir * distance;
                    hitInfo.normal = normal;
                }
            }
            return found;
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hitInfo;
            return Linecast(start, end, out hitInfo, layerMask);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            Vector3 line = end - start;
            return Raycast(start, line, out hitInfo, line.magnitude, layerMask);
        }

        // Slab test of a ray against a box. A ray that starts inside the box does not hit it.
        static bool HitBox(Bounds box, Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 min = box.min;
            Vector3 max = box.max;
            float enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            int enterAxis = -1;
            for (int axis = 0; axis < 3; axis++)
            {
                if (dir[axis] == 0f)
                {
                    if (origin[axis] < min[axis] || origin[axis] > max[axis])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min[axis] - origin[axis]) / dir[axis];
                float t2 = (max[axis] - origin[axis]) / dir[axis];
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                }
                if (t1 > enter)
                {
                    enter = t1;
                    enterAxis = axis;
                }
                exit = Mathf.Min(exit, t2);
            }
            if (enterAxis < 0 || enter < 0f || enter > exit)
            {
                return false;
            }
            distance = enter;
            normal[enterAxis] = dir[enterAxis] > 0f ? -1f : 1f;
            return true;
        }

        public static void Simulate(float step)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                // Each body moves by its own velocity alone. Overlapping colliders are only
                // reported below and are never pushed apart. Unity resolves contacts, so there a
                // body stops at solid colliders instead of passing through them.
                body.Step(step);
            }

            List<Collider> colliders = new List<Collider>();
            HashSet<int> live = new HashSet<int>();
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                if (collider.enabled)
                {
                    colliders.Add(collider);
                    live.Add(collider.GetInstanceID());
                }
            }
            int count = colliders.Count;
            Bounds[] bounds = new Bounds[count];
            Rigidbody[] bodies = new Rigidbody[count];
            bool[] movers = new bool[count];
            for (int i = 0; i < count; i++)
            {
                bounds[i] = colliders[i].bounds;
                bodies[i] = colliders[i].attachedRigidbody;
                movers[i] = bodies[i] != null || colliders[i].GetComponent<CharacterController>() != null;
            }

            Dictionary<(int, int), (Collider, Collider)> triggers = new Dictionary<(int, int), (Collider, Collider)>();
            HashSet<(int, int)> contacts = new HashSet<(int, int)>();
            List<(string, Collider, Collider)> messages = new List<(string, Collider, Collider)>();
            for (int i = 0; i < count; i++)
            {
                for (int j = i + 1; j < count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    if (a.gameObject == b.gameObject || (bodies[i] != null && bodies[i] == bodies[j]) || !Overlap(bounds[i], bounds[j]))
                    {
                        continue;
                    }
                    int idA = a.GetInstanceID();
                    int idB = b.GetInstanceID();
                    var pair = idA < idB ? (idA, idB) : (idB, idA);
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (movers[i] || movers[j])
                        {
                            triggers[pair] = (a, b);
                            messages.Add((triggerPairs.ContainsKey(pair) ? "OnTriggerStay" : "OnTriggerEnter", a, b));
                        }
                    }
                    else if (bodies[i] != null || bodies[j] != null)
                    {
                        // Only OnCollisionEnter is ever sent; Unity also sends OnCollisionStay and
                        // OnCollisionExit. Any rigidbody on either side is enough here, kinematic
                        // ones too, while Unity sends no collision messages unless at least one
                        // side has a non-kinematic rigidbody.
                        contacts.Add(pair);
                        if (!contactPairs.Contains(pair))
                        {
                            messages.Add(("OnCollisionEnter", a, b));
                        }
                    }
                }
            }
            // A pair that stopped overlapping gets OnTriggerExit; one whose collider was disabled, deactivated or destroyed is dropped quietly.
            foreach (var pair in triggerPairs)
            {
                if (!triggers.ContainsKey(pair.Key) && live.Contains(pair.Key.Item1) && live.Contains(pair.Key.Item2))
                {
                    messages.Add(("OnTriggerExit", pair.Value.Item1, pair.Value.Item2));
                }
            }
            triggerPairs = triggers;
            contactPairs = contacts;

            foreach (var (message, a, b) in messages)
            {
                if (message == "OnCollisionEnter")
                {
                    Send(a, message, new Collision(b));
                    Send(b, message, new Collision(a));
                }
                else
                {
                    Send(a, message, b);
                    Send(b, message, a);
                }
            }
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 aMin = a.min;
            Vector3 aMax = a.max;
            Vector3 bMin = b.min;
            Vector3 bMax = b.max;
            return aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y && aMin.z < bMax.z && bMin.z < aMax.z;
        }

        // An earlier message of this step may have destroyed or deactivated the receiver.
        static void Send(Collider receiver, string message, object argument)
        {
            if (receiver != null && receiver.gameObject.activeInHierarchy)
            {
                receiver.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
            }
        }

        internal static void ResetState()
        {
            triggerPairs.Clear();
            contactPairs.Clear();
        }
    }
}
