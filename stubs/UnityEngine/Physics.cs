// Plain stand-in for the Unity engine's physics: box, sphere, mesh (a unit box) and character
// colliders as axis-aligned shapes (a ray tests a box collider in its own frame), raycasts,
// trigger messages, falling rigidbodies that stop on what they touch, and a character
// controller that rests on the colliders below it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point, normal;
        public float distance;
        public Rigidbody rigidbody => collider == null ? null : collider.attachedRigidbody;
        public Transform transform => collider == null ? null : rigidbody != null ? rigidbody.transform : collider.transform;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy && Host.InScene(gameObject);
        // World bounds: centre and half extents.
        internal virtual (Vector3 c, Vector3 e) Box() => Bounds(Vector3.zero, Vector3.one);
        internal virtual float Radius => -1f;

        protected (Vector3, Vector3) Bounds(Vector3 center, Vector3 size)
        {
            var s = transform.lossyScale;
            var half = new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) / 2f;
            var r = transform.rotation;
            var ext = new Vector3(
                Mathf.Abs((r * Vector3.right).x) * half.x + Mathf.Abs((r * Vector3.up).x) * half.y + Mathf.Abs((r * Vector3.forward).x) * half.z,
                Mathf.Abs((r * Vector3.right).y) * half.x + Mathf.Abs((r * Vector3.up).y) * half.y + Mathf.Abs((r * Vector3.forward).y) * half.z,
                Mathf.Abs((r * Vector3.right).z) * half.x + Mathf.Abs((r * Vector3.up).z) * half.y + Mathf.Abs((r * Vector3.forward).z) * half.z);
            return (transform.TransformPoint(center), ext);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override (Vector3 c, Vector3 e) Box() => Bounds(center, size);
    }

    public class MeshCollider : Collider { public bool convex; }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override (Vector3 c, Vector3 e) Box()
        {
            float r = Radius;
            return (transform.TransformPoint(center), new Vector3(r, r, r));
        }
        internal override float Radius
        {
            get { var s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); }
        }
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f;
        public bool isGrounded { get; private set; }
        [NonSerialized] public Vector3 velocity;
        internal override (Vector3 c, Vector3 e) Box()
        {
            var s = transform.lossyScale;
            return (transform.position + center, new Vector3(radius * Mathf.Abs(s.x), Mathf.Max(height / 2f, radius) * Mathf.Abs(s.y), radius * Mathf.Abs(s.z)));
        }

        public bool SimpleMove(Vector3 speed)
        {
            Move(new Vector3(speed.x, 0, speed.z) * Time.deltaTime + Vector3.down * 9.81f * Time.deltaTime);
            return isGrounded;
        }

        public void Move(Vector3 motion)
        {
            if (!enabled) return;
            var start = transform.position;
            var horizontal = new Vector3(motion.x, 0, motion.z);
            if (horizontal.sqrMagnitude > 0)
            {
                var before = Physics.Blockers(this);
                transform.position += horizontal;
                // Any new blocker cancels the whole horizontal step here. Unity's
                // CharacterController instead slides along what it hits and climbs steps up to its
                // stepOffset, and its Move returns CollisionFlags rather than nothing.
                if (Physics.Blockers(this).Any(b => !before.Contains(b))) transform.position -= horizontal;
            }
            if (motion.y != 0)
            {
                var before = Physics.Blockers(this);
                transform.position += Vector3.up * motion.y;
                var hit = Physics.Blockers(this).Where(b => !before.Contains(b)).ToList();
                if (hit.Count > 0)
                {
                    if (motion.y < 0)
                    {
                        float top = hit.Max(b => b.Box().c.y + b.Box().e.y);
                        var box = Box();
                        transform.position += Vector3.up * (top - (box.c.y - box.e.y) + 0.001f);
                        isGrounded = true;
                    }
                    else transform.position -= Vector3.up * motion.y;
                }
                else if (motion.y < 0) isGrounded = false;
            }
            velocity = Time.deltaTime > 0 ? (transform.position - start) / Time.deltaTime : Vector3.zero;
        }
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true, isKinematic;
        public float mass = 1f;
        [NonSerialized] public Vector3 velocity;
        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        internal void Step(float dt)
        {
            if (isKinematic) return;
            // Gravity is a fixed 9.81 downward here, and there is no drag field. Unity's
            // rigidbodies use Physics.gravity, which defaults to that value but can be changed.
            if (useGravity) velocity += Vector3.down * 9.81f * dt;
            if (velocity.sqrMagnitude == 0) return;
            var own = GetComponentsInChildren().Where(c => !c.isTrigger).ToList();
            var before = own.SelectMany(Physics.Blockers).ToList();
            var move = velocity * dt;
            transform.position += move;
            if (own.SelectMany(Physics.Blockers).Any(b => !before.Contains(b)))
            {
                // On a new contact the body goes back to where it was and loses all its velocity,
                // which can leave a gap of up to velocity times dt. Unity's solver resolves the
                // contact instead of undoing the step.
                transform.position -= move;
                velocity = Vector3.zero;
            }
        }

        List<Collider> GetComponentsInChildren()
        {
            var list = new List<Collider>();
            void Walk(Transform t) { list.AddRange(t.gameObject.GetComponents<Collider>()); foreach (var c in t.children) if (c.GetComponent<Rigidbody>() == null) Walk(c); }
            Walk(transform);
            return list;
        }
    }

    /// <summary>
    /// An empty component here that joins nothing and limits no motion, unlike Unity's HingeJoint,
    /// which constrains a rigidbody to rotate about an axis.
    /// </summary>
    public class HingeJoint : Component { }

    public static class Physics
    {
        // Kept in the order the pairs were found, so that messages go out in the same order each run.
        static List<(Collider, Collider)> touching = new List<(Collider, Collider)>();

        internal static void Reset() => touching = new List<(Collider, Collider)>();

        static List<Collider> LiveColliders() => Object.FindObjectsOfType<Collider>().Where(c => c.Live).ToList();

        static bool Overlap(Collider a, Collider b)
        {
            var (ca, ea) = a.Box();
            var (cb, eb) = b.Box();
            if (a.Radius >= 0 && b.Radius >= 0) return (ca - cb).magnitude <= a.Radius + b.Radius;
            if (a.Radius >= 0 || b.Radius >= 0)
            {
                var (sc, r, bc, be) = a.Radius >= 0 ? (ca, a.Radius, cb, eb) : (cb, b.Radius, ca, ea);
                var closest = new Vector3(Mathf.Clamp(sc.x, bc.x - be.x, bc.x + be.x), Mathf.Clamp(sc.y, bc.y - be.y, bc.y + be.y), Mathf.Clamp(sc.z, bc.z - be.z, bc.z + be.z));
                return (closest - sc).magnitude <= r;
            }
            return Mathf.Abs(ca.x - cb.x) <= ea.x + eb.x && Mathf.Abs(ca.y - cb.y) <= ea.y + eb.y && Mathf.Abs(ca.z - cb.z) <= ea.z + eb.z;
        }

        static bool Strict(Collider a, Collider b)
        {
            var (ca, ea) = a.Box();
            var (cb, eb) = b.Box();
            if (a.Radius >= 0 || b.Radius >= 0) return Overlap(a, b);
            return Mathf.Abs(ca.x - cb.x) < ea.x + eb.x && Mathf.Abs(ca.y - cb.y) < ea.y + eb.y && Mathf.Abs(ca.z - cb.z) < ea.z + eb.z;
        }

        // The solid colliders of other objects that this collider overlaps.
        internal static List<Collider> Blockers(Collider self) =>
            LiveColliders().Where(c => !c.isTrigger && !c.transform.IsChildOf(self.transform) && !self.transform.IsChildOf(c.transform) && Strict(self, c)).ToList();

        static bool Moves(Collider c) => c is CharacterController || c.attachedRigidbody != null;

        internal static void Step(float dt)
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody>()) body.Step(dt);
            var live = LiveColliders();
            var now = new List<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    var (a, b) = (live[i], live[j]);
                    if (!(a.isTrigger || b.isTrigger) || !(Moves(a) || Moves(b)) || a.gameObject == b.gameObject) continue;
                    if (Overlap(a, b)) now.Add((a, b));
                }
            var was = new HashSet<(Collider, Collider)>(touching);
            var still = new HashSet<(Collider, Collider)>(now);
            foreach (var p in now) Message(p, was.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var p in touching.Where(p => !still.Contains(p) && p.Item1.Live && p.Item2.Live)) Message(p, "OnTriggerExit");
            touching = now;
        }

        static void Message((Collider a, Collider b) p, string message)
        {
            if (p.a.Live && p.b.Live) Host.SendToObject(p.a.gameObject, message, p.b);
            if (p.a.Live && p.b.Live) Host.SendToObject(p.b.gameObject, message, p.a);
        }

        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray.origin, ray.direction, out hit, maxDistance);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) => Raycast(origin, direction, out hit, Mathf.Infinity);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            var dir = direction.normalized;
            float best = maxDistance;
            // Triggers are always skipped here. Unity's Raycast hits triggers by default, because
            // Physics.queriesHitTriggers starts out true, and Unity also offers overloads with a
            // layer mask, which this stub lacks.
            foreach (var c in LiveColliders().Where(c => !c.isTrigger))
            {
                if (!Intersect(c, origin, dir, out float d, out var normal) || d > best) continue;
                best = d;
                hit = new RaycastHit { collider = c, distance = d, point = origin + dir * d, normal = normal };
            }
            return hit.collider != null;
        }

        // A ray that starts inside a collider does not hit it, as in the engine.
        static bool Intersect(Collider c, Vector3 o, Vector3 d, out float dist, out Vector3 normal)
        {
            dist = 0; normal = Vector3.zero;
            var (center, e) = c.Box();
            if (c.Radius >= 0)
            {
                var oc = o - center;
                float b = Vector3.Dot(oc, d), cc = oc.sqrMagnitude - c.Radius * c.Radius;
                if (cc <= 0) return false;
                float disc = b * b - cc;
                if (disc < 0) return false;
                dist = -b - Mathf.Sqrt(disc);
                if (dist < 0) return false;
                normal = (o + d * dist - center).normalized;
                return true;
            }
            // A box collider is tested in its own frame: the ray goes into the collider's local space.
            var (ro, rd) = (o, d);
            if (c is BoxCollider box)
            {
                (center, e) = (box.center, box.size / 2f);
                ro = c.transform.InverseTransformPoint(o);
                rd = c.transform.InverseTransformPoint(o + d) - ro;
            }
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? ro.x : i == 1 ? ro.y : ro.z, di = i == 0 ? rd.x : i == 1 ? rd.y : rd.z;
                float lo = (i == 0 ? center.x - e.x : i == 1 ? center.y - e.y : center.z - e.z);
                float hi = (i == 0 ? center.x + e.x : i == 1 ? center.y + e.y : center.z + e.z);
                if (Mathf.Abs(di) < 1e-9f) { if (oi < lo || oi > hi) return false; continue; }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin) { tmin = t1; axis = i; }
                tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            if (tmin < 0 || axis < 0) return false;
            dist = tmin;
            float sign = -Mathf.Sign(axis == 0 ? rd.x : axis == 1 ? rd.y : rd.z);
            normal = axis == 0 ? new Vector3(sign, 0, 0) : axis == 1 ? new Vector3(0, sign, 0) : new Vector3(0, 0, sign);
            if (c is BoxCollider)
            {
                normal = c.transform.TransformDirection(normal);
                if (Vector3.Dot(normal, d) > 0) normal = -normal;
            }
            return true;
        }
    }
}
