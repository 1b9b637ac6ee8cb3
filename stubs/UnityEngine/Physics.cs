// Stand-in for the Unity engine, not Unity's code: colliders are axis-aligned boxes (rotation is
// ignored), there is no gravity and no push-back; contacts and rays are worked out from the boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Vector3 center, size = Vector3.one;

        internal (Vector3 min, Vector3 max) Bounds()
        {
            Vector3 c = transform.position + center, half = Vector3.Scale(size, transform.lossyScale) * 0.5f;
            return (c - half, c + half);
        }

        // Distance along the ray to the box, or -1 where it misses or the ray starts inside.
        internal float Enter(Ray ray)
        {
            var (min, max) = Bounds();
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float a = (min[i] - ray.origin[i]) / ray.direction[i], b = (max[i] - ray.origin[i]) / ray.direction[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            return near <= far && near >= 0 ? near : -1;
        }
    }

    public class BoxCollider : Collider { public PhysicMaterial material; }
    public class MeshCollider : Collider { }
    public class PhysicMaterial : Object { }
    public class Collision { public Collider collider; }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Sets the position at once; Unity's MovePosition moves the body during the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector3 position) => transform.position = position;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit { public Collider collider; }

    public static class Physics
    {
        public static bool Raycast(Ray ray, float maxDistance) => Raycast(ray, out _, maxDistance);

        // The nearest enabled box the ray enters within maxDistance.
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            foreach (Collider c in Colliders())
            {
                float t = c.Enter(ray);
                if (t >= 0 && t <= maxDistance)
                {
                    maxDistance = t;
                    hit.collider = c;
                }
            }
            return hit.collider;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit) =>
            Raycast(new Ray(start, end - start), out hit, Vector3.Distance(start, end));

        static List<Collider> Colliders() => Host.Live().OfType<Collider>().Where(c => c.enabled).ToList();

        // Boxes that overlap or touch, with a Rigidbody on one side, get trigger or collision messages.
        internal static void Contacts()
        {
            List<Collider> all = Colliders();
            var boxes = all.Select(c => c.Bounds()).ToArray();
            var bodies = all.Select(c => (bool)c.GetComponent<Rigidbody>()).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject || !bodies[i] && !bodies[j] || !Touch(boxes[i], boxes[j])) continue;
                    now.Add((a, b));
                    bool enter = !Host.contacts.Remove((a, b)), trigger = a.isTrigger || b.isTrigger;
                    // A trigger pair that still touches is skipped, so OnTriggerStay is never
                    // sent; Unity sends it on each physics step while the pair overlaps.
                    if (trigger && !enter) continue;
                    Notify(a, b, trigger ? "OnTriggerEnter" : enter ? "OnCollisionEnter" : "OnCollisionStay");
                }
            foreach (var (a, b) in Host.contacts) Notify(a, b, a.isTrigger || b.isTrigger ? "OnTriggerExit" : "OnCollisionExit");
            Host.contacts = now;
        }

        static bool Touch((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b)
        {
            for (int i = 0; i < 3; i++)
                if (a.min[i] > b.max[i] + 1e-4f || b.min[i] > a.max[i] + 1e-4f) return false;
            return true;
        }

        static void Notify(Collider a, Collider b, string message)
        {
            Tell(a, b, message);
            Tell(b, a, message);
        }

        static void Tell(Collider self, Collider other, string message)
        {
            if (!self.gameObject.Live) return;
            object arg = message.StartsWith("OnTrigger") ? other : new Collision { collider = other };
            foreach (Component c in self.gameObject.components.ToList()) Host.Send(c, message, arg);
        }
    }

    // Walks a straight line to its destination at its speed.
    public class NavMeshAgent : Component
    {
        public float speed = 3.5f, stoppingDistance;
        Vector3 destination;
        bool moving, stopped;

        public void SetDestination(Vector3 target)
        {
            destination = target;
            moving = true;
        }

        public float remainingDistance => Vector3.Distance(transform.position, destination);
        public bool hasPath => moving && !stopped;
        public Vector3 velocity => hasPath ? (destination - transform.position).normalized * speed : Vector3.zero;
        public void Stop() => stopped = true;
        public void Resume() => stopped = false;

        void Update()
        {
            if (!hasPath) return;
            Vector3 to = destination - transform.position;
            float step = speed * Time.deltaTime;
            transform.position = to.magnitude <= step ? destination : transform.position + to.normalized * step;
            if (remainingDistance <= stoppingDistance) moving = false;
        }
    }
}
