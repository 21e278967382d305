// Stand-in for Unity's physics, written from the game's calls, in four plain rules (DESIGN.md):
// (1) a Rigidbody that is not kinematic moves its transform by its velocity each fixed step, with gravity when
//     useGravity, AddForce/mass and drag; (2) kinematic bodies and objects without a Rigidbody move with their parent;
// (3) bodies joined by joints (FixedJoint, ConfigurableJoint) move as one while both exist: each is held at its
//     offset from the group's leading body (a kinematic one if any, else the heaviest) and takes its velocity;
// (4) box and sphere colliders are world-space bounds; OnTriggerEnter is sent to both objects' scripts when two
//     colliders first overlap and one of them has a Rigidbody, except pairs given to Physics.IgnoreCollision.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64 }

    public class Rigidbody : Component
    {
        public float mass = 1, drag;
        public Vector3 velocity, angularVelocity;
        public bool isKinematic, useGravity = true;
        public RigidbodyConstraints constraints;
        internal Rigidbody leader;
        internal Vector3 offset, lastPosition;
        internal bool seen;
        /// <summary>
        /// Velocity changes at once by force / mass × fixedDeltaTime; Unity gathers forces and
        /// applies them at the next physics step.
        /// </summary>
        public void AddForce(Vector3 force) { velocity += force / (mass > 0 ? mass : 1) * Time.fixedDeltaTime; }
        public void AddTorque(float x, float y, float z) { angularVelocity += new Vector3(x, y, z) / (mass > 0 ? mass : 1) * Time.fixedDeltaTime; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public Rigidbody attachedRigidbody
        {
            get { for (Transform t = transform; t != null; t = t.parent) if (t.rigidbody != null) return t.rigidbody; return null; }
        }
        internal virtual Vector3 Extents { get { return Vector3.zero; } }
        internal virtual Vector3 Center { get { return Vector3.zero; } }
        /// <summary>
        /// Bounds are axis-aligned and ignore rotation, and a sphere is treated as its box, unlike
        /// Unity, which uses the collider's real shape and orientation; Raycast and trigger overlap
        /// both rely on this.
        /// </summary>
        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(Center), s = transform.lossyScale, e = Extents;
            e = new Vector3(Math.Abs(e.x * s.x), Math.Abs(e.y * s.y), Math.Abs(e.z * s.z));
            min = c - e; max = c + e;
        }

        public Vector3 ClosestPointOnBounds(Vector3 p)
        {
            Bounds(out Vector3 min, out Vector3 max);
            return new Vector3(Math.Clamp(p.x, min.x, max.x), Math.Clamp(p.y, min.y, max.y), Math.Clamp(p.z, min.z, max.z));
        }

        public bool Raycast(Ray ray, out RaycastHit hit, float distance)
        {
            hit = new RaycastHit();
            if (!enabled || !gameObject.activeInHierarchy) return false;
            Bounds(out Vector3 min, out Vector3 max);
            float near = 0, far = distance;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-6f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
                float a = (lo[i] - o[i]) / d[i], b = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(a, b)); far = Math.Min(far, Math.Max(a, b));
                if (near > far) return false;
            }
            hit = new RaycastHit { distance = near, point = ray.origin + ray.direction * near, collider = this };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        public Vector3 extents { get { return size / 2; } set { size = value * 2; } }
        internal override Vector3 Extents { get { return extents; } }
        internal override Vector3 Center { get { return center; } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Vector3 Extents { get { return new Vector3(radius, radius, radius); } }
        internal override Vector3 Center { get { return center; } }
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody;
        /// <summary>
        /// breakForce is never read, so joints never break, and ConfigurableJoint motions and
        /// limits are ignored: Step treats every joint as rigid, unlike Unity.
        /// </summary>
        public float breakForce = float.PositiveInfinity;
    }

    public class FixedJoint : Joint { }

    public enum ConfigurableJointMotion { Locked, Limited, Free }

    public struct SoftJointLimit { public float limit; }

    public class ConfigurableJoint : Joint
    {
        public ConfigurableJointMotion xMotion, yMotion, zMotion;
        public SoftJointLimit linearLimit;
    }

    public static class Physics
    {
        /// <summary>
        /// Default gravity is (0, -1500, 0), unlike Unity's (0, -9.81, 0).
        /// </summary>
        public static Vector3 gravity = new Vector3(0, -1500, 0);
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static HashSet<(int, int)> touching = new HashSet<(int, int)>();

        static (int, int) Key(Collider a, Collider b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x, y) : (y, x);
        }
        public static void IgnoreCollision(Collider a, Collider b) { IgnoreCollision(a, b, true); }
        public static void IgnoreCollision(Collider a, Collider b, bool ignore)
        {
            if (a == null || b == null) return;
            if (ignore) ignored.Add(Key(a, b)); else ignored.Remove(Key(a, b));
        }
        internal static void Reset() { ignored.Clear(); touching.Clear(); }

        static IEnumerable<T> All<T>() where T : Component
        {
            foreach (GameObject g in EngineHost.Active())
                foreach (Component c in g.components)
                    if (c is T t && !c.destroyed) yield return t;
        }

        internal static void Step(float dt)
        {
            List<Rigidbody> bodies = All<Rigidbody>().ToList();
            Dictionary<Rigidbody, Rigidbody> root = bodies.ToDictionary(b => b, b => b);
            Rigidbody Find(Rigidbody b) { while (root[b] != b) b = root[b] = root[root[b]]; return b; }
            foreach (Joint j in All<Joint>())
            {
                Rigidbody a = j.rigidbody, b = j.connectedBody;
                if (a != null && b != null && root.ContainsKey(a) && root.ContainsKey(b)) root[Find(a)] = Find(b);
            }
            Dictionary<Rigidbody, Rigidbody> leaders = new Dictionary<Rigidbody, Rigidbody>();
            foreach (IGrouping<Rigidbody, Rigidbody> group in bodies.GroupBy(Find))
            {
                Rigidbody lead = group.FirstOrDefault(b => b.isKinematic) ?? group.OrderByDescending(b => b.mass).First();
                foreach (Rigidbody b in group) leaders[b] = lead;
            }
            foreach (Rigidbody b in bodies)
            {
                Vector3 before = b.transform.position;
                if (leaders[b] == b && !b.isKinematic)
                {
                    if (b.useGravity) b.velocity += gravity * dt;
                    if (b.drag > 0) b.velocity *= Math.Max(0, 1 - b.drag * dt);
                    Vector3 p = before + b.velocity * dt;
                    // Only FreezePositionZ is honored, and only the z angular velocity turns the
                    // body; Unity applies all constraint flags and all three rotation axes.
                    if ((b.constraints & RigidbodyConstraints.FreezePositionZ) != 0) p.z = before.z;
                    b.transform.position = p;
                    if (b.angularVelocity.z != 0) b.transform.Rotate(0, 0, b.angularVelocity.z * Mathf.Rad2Deg * dt);
                }
            }
            foreach (Rigidbody b in bodies)
            {
                Rigidbody lead = leaders[b];
                if (lead == b || b.isKinematic) { b.leader = null; continue; }
                if (b.leader != lead) { b.leader = lead; b.offset = b.transform.position - lead.transform.position; }
                b.transform.position = lead.transform.position + b.offset;
                b.velocity = !lead.isKinematic ? lead.velocity : lead.seen ? (lead.transform.position - lead.lastPosition) / dt : Vector3.zero;
            }
            foreach (Rigidbody b in bodies) { b.lastPosition = b.transform.position; b.seen = true; }
            Triggers();
        }

        /// <summary>
        /// Every new overlap sends OnTriggerEnter, as there is no isTrigger flag, and no stay, exit
        /// or collision messages are sent, unlike Unity.
        /// </summary>
        static void Triggers()
        {
            var list = All<Collider>().Where(c => c.enabled).Select(c =>
            {
                c.Bounds(out Vector3 min, out Vector3 max);
                return (c, min, max, body: c.attachedRigidbody);
            }).OrderBy(e => e.min.x).ToList();
            HashSet<(int, int)> now = new HashSet<(int, int)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            for (int i = 0; i < list.Count; i++)
                for (int k = i + 1; k < list.Count && list[k].min.x <= list[i].max.x; k++)
                {
                    var a = list[i]; var b = list[k];
                    if (a.body == null && b.body == null || a.body == b.body) continue;
                    if (a.min.y > b.max.y || b.min.y > a.max.y || a.min.z > b.max.z || b.min.z > a.max.z) continue;
                    (int, int) key = Key(a.c, b.c);
                    if (ignored.Contains(key)) continue;
                    now.Add(key);
                    if (!touching.Contains(key)) entered.Add((a.c, b.c));
                }
            touching = now;
            foreach ((Collider a, Collider b) in entered)
            {
                Send(a, b);
                Send(b, a);
            }
        }

        static void Send(Collider to, Collider other)
        {
            if (to == null || other == null || !to.gameObject.activeInHierarchy) return;
            foreach (Component c in to.gameObject.components.ToArray())
                if (c is MonoBehaviour m && m.enabled && m.awoken && !m.destroyed) EngineHost.Call(m, "OnTriggerEnter", other);
        }
    }
}
