// Stand-in for the Unity engine (a whole engine: a plain stand-in): colliders with world bounds, raycasts
// against them, and trigger and collision messages when the bounds of two colliders, one with a Rigidbody,
// start or stop overlapping. Rigidbody is plain data: nothing is simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>
        /// Bounds come from a Renderer, or are a point at the transform, rather than from the
        /// collider's shape as in Unity.
        /// </summary>
        public virtual Bounds bounds
        {
            get { var r = GetComponent<Renderer>(); return r != null ? r.bounds : new Bounds(transform.position, Vector3.zero); }
        }

        public Rigidbody attachedRigidbody { get { return go.GetComponentInParent<Rigidbody>(); } }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        public override Bounds bounds { get { return Physics.WorldBounds(transform, center, size); } }
    }

    public sealed class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
                return new Bounds(transform.TransformPoint(center), new Vector3(2f * r, 2f * r, 2f * r));
            }
        }
    }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1f, angularDrag = 0.05f;
        public bool isKinematic, useGravity = true;

        /// <summary>
        /// Every mode but VelocityChange adds force / mass * fixedDeltaTime at once; in Unity,
        /// Impulse has no time step and Acceleration ignores mass.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) { velocity += mode == ForceMode.VelocityChange ? force : force / mass * Time.fixedDeltaTime; }
        public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z)); }
        /// <summary>
        /// Torque is divided by mass here; Unity applies it through the body's inertia tensor.
        /// </summary>
        public void AddTorque(Vector3 torque) { angularVelocity += torque / mass * Time.fixedDeltaTime; }
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
        public Collider thisCollider, otherCollider;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static Bounds WorldBounds(Transform t, Vector3 center, Vector3 size)
        {
            var b = new Bounds(t.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
                b.Encapsulate(t.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) * 2 - 1, (i >> 1 & 1) * 2 - 1, (i >> 2 & 1) * 2 - 1))));
            return b;
        }

        static IEnumerable<Collider> Colliders()
        {
            return Object.FindObjectsOfType<Collider>().Where(c => c.enabled);
        }

        /// <summary>Sends OnTriggerEnter/Exit or OnCollisionEnter/Exit where overlaps began or ended since the last frame.</summary>
        internal static void Simulate()
        {
            var all = Colliders().ToArray();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var a in all.Where(c => c.attachedRigidbody != null))
            {
                var ab = a.bounds;
                foreach (var b in all)
                {
                    if (b == a || b.attachedRigidbody == a.attachedRigidbody) continue;
                    if (b.attachedRigidbody != null && b.GetInstanceID() < a.GetInstanceID()) continue;
                    if (ab.Intersects(b.bounds)) now.Add((a, b));
                }
            }
            // Only Enter and Exit messages are sent; Unity also sends OnTriggerStay and
            // OnCollisionStay while an overlap lasts.
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToArray()) Notify(pair.Item1, pair.Item2, true);
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToArray()) Notify(pair.Item1, pair.Item2, false);
            touching = now;
        }

        static void Notify(Collider a, Collider b, bool enter)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Send(a, enter ? "OnTriggerEnter" : "OnTriggerExit", b);
                Send(b, enter ? "OnTriggerEnter" : "OnTriggerExit", a);
            }
            else
            {
                Send(a, enter ? "OnCollisionEnter" : "OnCollisionExit", Contact(a, b));
                Send(b, enter ? "OnCollisionEnter" : "OnCollisionExit", Contact(b, a));
            }
        }

        static Collision Contact(Collider self, Collider other)
        {
            var b = other.bounds;
            var c = self.bounds.center;
            var point = new Vector3(Mathf.Clamp(c.x, b.min.x, b.max.x), Mathf.Clamp(c.y, b.min.y, b.max.y), Mathf.Clamp(c.z, b.min.z, b.max.z));
            // The contact normal is left zero here, whereas Unity fills it.
            return new Collision { collider = other, contacts = new[] { new ContactPoint { point = point, thisCollider = self, otherCollider = other } } };
        }

        static void Send(Collider target, string message, object value)
        {
            if (target.destroyed) return;
            target.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
            var body = target.attachedRigidbody;
            if (body != null && body.gameObject != target.gameObject) body.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Slab test: the distance at which the ray enters the box (0 from inside).</summary>
        static bool Enters(Bounds b, Ray ray, out float distance)
        {
            float near = 0f, far = Mathf.Infinity;
            distance = 0f;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i], min = b.min[i], max = b.max[i];
                if (Mathf.Abs(d) < 1e-8f) { if (o < min || o > max) return false; continue; }
                float t1 = (min - o) / d, t2 = (max - o) / d;
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
                if (near > far) return false;
            }
            distance = near;
            return true;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        /// <summary>The nearest enabled collider in the layer mask whose bounds the ray enters within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = Mathf.Infinity };
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                // A ray starting inside a box hits it at distance 0 with the reversed ray
                // direction as normal; Unity skips colliders containing the origin and gives the
                // surface normal.
                if (Enters(c.bounds, ray, out float d) && d <= maxDistance && d < hitInfo.distance)
                    hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d), normal = -ray.direction };
            }
            return hitInfo.collider != null;
        }
    }
}
