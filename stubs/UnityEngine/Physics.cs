// Stand-in for UnityEngine's physics types: colliders, rigidbodies, joints, rays and casts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Rigidbody rigidbody => collider == null ? null : collider.attachedRigidbody;
        public Transform transform => collider == null ? null : collider.transform;
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents => size * 0.5f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        /// <summary>
        /// Colliders without an override report a zero-size box at the transform's position, unlike
        /// Unity, where bounds enclose the collider's shape.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;

        /// <summary>An axis-aligned box from the position, lossy scale, center and size.</summary>
        public override Bounds bounds
        {
            get
            {
                // Rotation is ignored, so a turned box keeps its unrotated extents, whereas
                // Unity's bounds enclose the rotated box.
                var scale = transform.lossyScale;
                var s = Vector3.Scale(scale, size);
                return new Bounds(transform.position + Vector3.Scale(scale, center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public bool useGravity = true, isKinematic;
        public Vector3 linearVelocity;
        public Vector3 position { get => transform.position; set => transform.position = value; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            switch (mode)
            {
                // Velocity changes at once, with fixedDeltaTime scaling the continuous modes,
                // whereas Unity stores the force and applies it during the next physics step.
                case ForceMode.Force: linearVelocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: linearVelocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: linearVelocity += force / mass; break;
                default: linearVelocity += force; break;
            }
        }
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public Vector3 connectedAnchor;
        public bool autoConfigureConnectedAnchor = true;
    }

    /// <summary>
    /// Simulate reads no joint fields, so unlike in Unity a spring joint here pulls nothing
    /// together.
    /// </summary>
    public class SpringJoint : Joint
    {
        public float spring = 10f, damper = 0.2f, minDistance, maxDistance;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        static HashSet<(Collider, Collider)> triggers = new HashSet<(Collider, Collider)>(), touches = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders(int layerMask) =>
            Engine.Active().Where(g => (layerMask & (1 << g.layer)) != 0)
                .SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed).ToList();

        static Vector3 Clamp(Vector3 p, Bounds box) => new Vector3(Mathf.Clamp(p.x, box.min.x, box.max.x), Mathf.Clamp(p.y, box.min.y, box.max.y), Mathf.Clamp(p.z, box.min.z, box.max.z));

        /// <summary>
        /// One step: bodies that are not kinematic fall and move, solid colliders push them out and drop
        /// the velocity into them, then the trigger and collision messages go to both objects.
        /// </summary>
        public static void Simulate(float step)
        {
            var all = Colliders(~0);
            var bodyOf = all.ToDictionary(c => c, c => c.attachedRigidbody);
            var solid = all.Where(c => !c.isTrigger).ToList();
            var contacts = new Dictionary<(Collider, Collider), ContactPoint>();
            foreach (var body in bodyOf.Values.Where(b => b != null && !b.isKinematic).Distinct().ToList())
            {
                if (body.useGravity) body.linearVelocity += gravity * step;
                body.position += body.linearVelocity * step;
                foreach (var own in solid.Where(c => bodyOf[c] == body))
                    foreach (var other in solid.Where(c => bodyOf[c] != body))
                        if (PushOut(body, own, other, out var contact) && !contacts.ContainsKey((other, own))) contacts[(own, other)] = contact;
            }

            var bounds = all.ToDictionary(c => c, c => c.bounds);
            var overlaps = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = bodyOf[a], rb = bodyOf[b];
                    if ((a.isTrigger || b.isTrigger) && (ra != null || rb != null) && ra != rb && Overlap(bounds[a], bounds[b]) > 0f) overlaps.Add((a, b));
                }
            foreach (var pair in triggers.Where(p => !overlaps.Contains(p) && Alive(p.Item1) && Alive(p.Item2)).ToList()) Send(pair, "OnTriggerExit");
            foreach (var pair in overlaps) Send(pair, triggers.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            triggers = overlaps;

            // Only OnCollisionEnter is sent here, whereas Unity also sends OnCollisionStay while
            // contacts last and OnCollisionExit when they end.
            foreach (var pair in contacts.Where(p => !touches.Contains(p.Key)))
            {
                var (own, other) = pair.Key;
                var contact = pair.Value;
                Message(own.gameObject, "OnCollisionEnter", new Collision { collider = other, contacts = new[] { contact } });
                contact.normal = -contact.normal;
                Message(other.gameObject, "OnCollisionEnter", new Collision { collider = own, contacts = new[] { contact } });
            }
            touches = new HashSet<(Collider, Collider)>(contacts.Keys);
        }

        static bool Alive(Collider c) => c && c.enabled && c.gameObject.activeInHierarchy;

        static void Send((Collider, Collider) pair, string message)
        {
            Message(pair.Item1.gameObject, message, pair.Item2);
            Message(pair.Item2.gameObject, message, pair.Item1);
        }

        /// <summary>As in Unity, physics messages reach the object's scripts whether or not they are enabled.</summary>
        static void Message(GameObject g, string message, object argument)
        {
            foreach (var c in g.components.OfType<MonoBehaviour>().ToArray())
                if (c.awoken && !c.destroyed) Engine.Call(c, message, argument);
        }

        /// <summary>The smallest depth of two boxes along an axis; negative when they are apart.</summary>
        static float Overlap(Bounds a, Bounds b) => Overlap(a, b, out _);
        static float Overlap(Bounds a, Bounds b, out int axis)
        {
            axis = 0;
            float least = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float depth = Mathf.Min(a.max[i] - b.min[i], b.max[i] - a.min[i]);
                if (depth < least) { least = depth; axis = i; }
            }
            return least;
        }

        /// <summary>Pushes the body's collider out of a solid one along the axis of least depth; true when they overlapped.</summary>
        static bool PushOut(Rigidbody body, Collider own, Collider other, out ContactPoint contact)
        {
            Bounds a = own.bounds, b = other.bounds;
            contact = default;
            float depth = Overlap(a, b, out int axis);
            if (depth <= 0f) return false;
            var normal = Vector3.zero;
            normal[axis] = a.center[axis] < b.center[axis] ? -1f : 1f;
            body.position += normal * depth;
            float into = Vector3.Dot(body.linearVelocity, normal);
            if (into < 0f) body.linearVelocity -= normal * into;
            contact = new ContactPoint { point = Clamp(a.center, b), normal = normal };
            return true;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => Raycast(origin, direction, out _, maxDistance, layerMask);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => BoxCast(origin, Vector3.zero, direction, out hitInfo, Quaternion.identity, maxDistance, layerMask);

        /// <summary>
        /// Sweeps an axis-aligned box (a ray when it has no size) and reports the nearest collider in the
        /// mask; a collider that already holds the start is not hit.
        /// </summary>
        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            // The orientation argument is never used and the box stays axis-aligned, unlike Unity,
            // which rotates it.
            hitInfo = default;
            direction = direction.normalized;
            foreach (var collider in Colliders(layerMask))
            {
                var box = collider.bounds;
                Vector3 min = box.min - halfExtents, max = box.max + halfExtents;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                int axis = 0;
                for (int i = 0; i < 3; i++)
                {
                    if (Mathf.Abs(direction[i]) < 1e-6f)
                    {
                        if (center[i] < min[i] || center[i] > max[i]) exit = -1f;
                        continue;
                    }
                    float t1 = (min[i] - center[i]) / direction[i], t2 = (max[i] - center[i]) / direction[i];
                    if (Mathf.Min(t1, t2) > enter) { enter = Mathf.Min(t1, t2); axis = i; }
                    exit = Mathf.Min(exit, Mathf.Max(t1, t2));
                }
                if (enter < 0f || enter > exit || enter > maxDistance || (hitInfo.collider != null && enter >= hitInfo.distance)) continue;
                var normal = Vector3.zero;
                normal[axis] = -Mathf.Sign(direction[axis]);
                hitInfo = new RaycastHit { point = Clamp(center + direction * enter, box), normal = normal, distance = enter, collider = collider };
            }
            return hitInfo.collider != null;
        }
    }
}
