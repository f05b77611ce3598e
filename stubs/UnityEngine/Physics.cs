// Stand-in for the Unity engine's physics and navigation: colliders, raycasts, triggers, rigidbodies, CharacterController, NavMeshAgent.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public abstract class Collider : Behaviour
    {
        public bool isTrigger;
        public Vector3 center;
        /// <summary>Half extents of the collider's box in its own space.</summary>
        internal abstract Vector3 HalfSize { get; }

        internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy && gameObject.inScene; } }

        /// <summary>Enters the box along the ray; a ray that starts inside the box does not hit it.</summary>
        internal bool Raycast(Ray ray, float maxDistance, out float distance)
        {
            distance = 0;
            Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
            Vector3 h = HalfSize;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { h.x, h.y, h.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f) { if (os[i] < -hs[i] || os[i] > hs[i]) return false; continue; }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            if (tmax < tmin || tmin < 0 || tmin > maxDistance) return false;
            distance = tmin;
            return true;
        }

        /// <summary>The world-space box that holds the collider.</summary>
        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 h = HalfSize;
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 c = transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
                min = new Vector3(Math.Min(min.x, c.x), Math.Min(min.y, c.y), Math.Min(min.z, c.z));
                max = new Vector3(Math.Max(max.x, c.x), Math.Max(max.y, c.y), Math.Max(max.z, c.z));
            }
        }

        internal bool Overlaps(Collider other)
        {
            Vector3 a0, a1, b0, b1;
            Bounds(out a0, out a1);
            other.Bounds(out b0, out b1);
            const float e = 1e-4f;
            return a0.x < b1.x - e && a1.x > b0.x + e && a0.y < b1.y - e && a1.y > b0.y + e && a0.z < b1.z - e && a1.z > b0.z + e;
        }

        internal bool HasBody { get { return this is CharacterController || gameObject.GetComponent<Rigidbody>() != null; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 HalfSize { get { return size * 0.5f; } }
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        [NonSerialized] bool grounded;
        /// <summary>
        /// Every collider is treated as a box; a CharacterController is a box of radius by height
        /// by radius here, whereas Unity gives it a capsule shape.
        /// </summary>
        internal override Vector3 HalfSize { get { return new Vector3(radius, height * 0.5f, radius); } }
        public bool isGrounded { get { return grounded; } }

        /// <summary>Moves axis by axis; a solid collider in the way stops that part of the motion.</summary>
        public void Move(Vector3 motion)
        {
            grounded = false;
            float[] parts = { motion.x, motion.z, motion.y };
            Vector3[] axes = { Vector3.right, Vector3.forward, Vector3.up };
            for (int i = 0; i < 3; i++)
            {
                if (parts[i] == 0) continue;
                Vector3 step = axes[i] * parts[i];
                transform.position += step;
                if (Blocked())
                {
                    transform.position -= step;
                    if (i == 2 && parts[i] < 0) grounded = true;
                }
            }
        }

        bool Blocked()
        {
            foreach (Collider c in Physics.LiveColliders())
                if (!c.isTrigger && !c.transform.IsChildOf(transform) && Overlaps(c)) return true;
            return false;
        }
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        public Vector3 velocity;

        /// <summary>A force applied for one physics step of 0.02 s.</summary>
        public void AddForce(Vector3 force) { velocity += force / mass * Physics.fixedStep; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal const float fixedStep = 0.02f;
        public const int DefaultRaycastLayers = ~4;
        static HashSet<Tuple<Collider, Collider>> triggerPairs = new HashSet<Tuple<Collider, Collider>>();
        static HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();

        internal static List<Collider> LiveColliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Engine.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components) if (c is Collider && ((Collider)c).Live) list.Add((Collider)c);
            return list;
        }

        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray, out hit, distance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
        {
            hit = new RaycastHit();
            bool found = false;
            foreach (Collider c in LiveColliders())
            {
                float d;
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.Raycast(ray, distance, out d)) continue;
                if (!found || d < hit.distance) { hit.distance = d; hit.collider = c; hit.point = ray.GetPoint(d); found = true; }
            }
            return found;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit) { return Linecast(start, end, out hit, DefaultRaycastLayers); }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int layerMask)
        {
            return Raycast(new Ray(start, end - start), out hit, Vector3.Distance(start, end), layerMask);
        }

        /// <summary>Moves rigidbodies, sends collision and trigger messages.</summary>
        internal static void Step(float dt)
        {
            List<Collider> live = LiveColliders();
            foreach (Collider c in live)
            {
                Rigidbody rb = c.gameObject.GetComponent<Rigidbody>();
                if (rb == null || rb.isKinematic || dt <= 0) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                Vector3 step = rb.velocity * dt;
                c.transform.position += step;
                foreach (Collider other in live)
                {
                    if (other.isTrigger || c.isTrigger || other.transform.IsChildOf(c.transform) || !c.Overlaps(other)) continue;
                    c.transform.position -= step;
                    // A blocked body is moved back by the whole step and its velocity is zeroed,
                    // with no sliding or bounce, unlike Unity's physics solver.
                    rb.velocity = Vector3.zero;
                    // Only OnCollisionEnter is sent, once per pair until either collider stops
                    // being live; Unity also sends OnCollisionStay while contact lasts and
                    // OnCollisionExit when it ends.
                    if (contacts.Add(Tuple.Create(c, other)))
                    {
                        Engine.Send(c.gameObject, "OnCollisionEnter", new Collision { collider = other }, true);
                        Engine.Send(other.gameObject, "OnCollisionEnter", new Collision { collider = c }, true);
                    }
                    break;
                }
            }
            HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
            foreach (Collider t in live)
            {
                if (!t.isTrigger) continue;
                foreach (Collider c in live)
                    if (c != t && c.gameObject != t.gameObject && (t.HasBody || c.HasBody) && t.Overlaps(c)) now.Add(Tuple.Create(t, c));
            }
            foreach (Tuple<Collider, Collider> p in now)
            {
                string message = triggerPairs.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter";
                if (p.Item1.Live && p.Item2.Live) Engine.Send(p.Item1.gameObject, message, p.Item2, true);
                if (p.Item1.Live && p.Item2.Live) Engine.Send(p.Item2.gameObject, message, p.Item1, true);
            }
            foreach (Tuple<Collider, Collider> p in triggerPairs)
                if (!now.Contains(p) && p.Item1.Live && p.Item2.Live)
                {
                    Engine.Send(p.Item1.gameObject, "OnTriggerExit", p.Item2, true);
                    Engine.Send(p.Item2.gameObject, "OnTriggerExit", p.Item1, true);
                }
            triggerPairs = now;
            contacts.RemoveWhere(p => !p.Item1.Live || !p.Item2.Live);
        }
    }

    public class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
    }

    /// <summary>Walks its object straight toward the destination at its speed, facing the way it goes.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        [NonSerialized] Vector3 target;
        [NonSerialized] bool hasTarget, stopped;

        public Vector3 destination
        {
            get { return hasTarget ? target : transform.position; }
            set { SetDestination(value); }
        }
        public bool SetDestination(Vector3 point) { target = point; hasTarget = true; stopped = false; return true; }
        public void Stop() { stopped = true; }
        /// <summary>The path is the straight line, so it has no corners.</summary>
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path) { path.corners = new Vector3[0]; return true; }

        internal static void StepAll(float dt)
        {
            foreach (GameObject go in new List<GameObject>(Engine.SceneObjects()))
            {
                if (!go.activeInHierarchy) continue;
                NavMeshAgent a = go.GetComponent<NavMeshAgent>();
                if (a == null || !a.enabled || a.stopped || !a.hasTarget) continue;
                Vector3 pos = go.transform.position;
                Vector3 to = a.target - pos;
                to.y = 0;
                if (to.magnitude < 1e-3f) continue;
                // The agent moves straight across the XZ plane at its own height, with no
                // navigation mesh, obstacles or acceleration, unlike Unity's agent, which follows
                // a computed path.
                go.transform.position = Vector3.MoveTowards(pos, new Vector3(a.target.x, pos.y, a.target.z), a.speed * dt);
                go.transform.rotation = Quaternion.LookRotation(to);
            }
        }
    }
}
