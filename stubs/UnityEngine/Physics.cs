// Stand-in for Unity's physics, plain: sphere and box colliders (world position + center; rotation and scale
// ignored), rigidbodies moved by their velocity each fixed step (no gravity), trigger and collision enter/exit
// messages for pairs where one side has a Rigidbody, push-out of non-kinematic bodies, and raycasts.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Behaviour
    {
        public bool isTrigger;
        public Vector3 center;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody r = t.GetComponent<Rigidbody>();
                    if (r != null) return r;
                }
                return null;
            }
        }

        internal Vector3 WorldCenter { get { return transform.position + center; } }

        /// <summary>
        /// The point of this collider nearest to p (p itself when inside).
        /// </summary>
        internal abstract Vector3 Closest(Vector3 p);

        internal abstract bool Raycast(Ray ray, out float distance);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 d = p - WorldCenter;
            return d.magnitude <= radius ? p : WorldCenter + d.normalized * radius;
        }

        internal override bool Raycast(Ray ray, out float distance)
        {
            distance = 0;
            Vector3 oc = ray.origin - WorldCenter;
            float b = Vector3.Dot(oc, ray.direction);
            float c = oc.sqrMagnitude - radius * radius;
            if (c <= 0) return false;
            float disc = b * b - c;
            if (disc < 0) return false;
            distance = -b - Mathf.Sqrt(disc);
            return distance >= 0;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal Vector3 Min { get { return WorldCenter - size / 2; } }
        internal Vector3 Max { get { return WorldCenter + size / 2; } }

        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 min = Min, max = Max;
            return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
        }

        internal override bool Raycast(Ray ray, out float distance)
        {
            distance = 0;
            if (Closest(ray.origin) == ray.origin) return false;
            float tmin = 0, tmax = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { Min.x, Min.y, Min.z };
            float[] hi = { Max.x, Max.y, Max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tmin = Mathf.Max(tmin, Mathf.Min(t1, t2));
                tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
                if (tmin > tmax) return false;
            }
            distance = tmin;
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        /// <summary>
        /// Defaults to true as in Unity, but Step never applies gravity, while Unity accelerates
        /// every non-kinematic body that uses gravity.
        /// </summary>
        public bool useGravity = true;
        internal bool moving;
        internal Vector3 target;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        /// <summary>
        /// Takes effect in the next physics step.
        /// </summary>
        public void MovePosition(Vector3 p)
        {
            target = p;
            moving = true;
        }
    }

    public class Collision
    {
        public Vector3 relativeVelocity;
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        internal static HashSet<KeyValuePair<Collider, Collider>> contacts = new HashSet<KeyValuePair<Collider, Collider>>();

        static List<Collider> Live()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject g in Host.objects)
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components)
                {
                    Collider col = c as Collider;
                    if (col != null && col.enabled && !col.destroyed) list.Add(col);
                }
            }
            return list;
        }

        static bool Overlap(Collider a, Collider b)
        {
            SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
            if (sa != null) return (b.Closest(sa.WorldCenter) - sa.WorldCenter).magnitude < sa.radius;
            if (sb != null) return (a.Closest(sb.WorldCenter) - sb.WorldCenter).magnitude < sb.radius;
            BoxCollider ba = (BoxCollider)a, bb = (BoxCollider)b;
            Vector3 amin = ba.Min, amax = ba.Max, bmin = bb.Min, bmax = bb.Max;
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
        }

        internal static void Step(float dt)
        {
            foreach (GameObject g in Host.objects.ToArray())
            {
                Rigidbody r = g.GetComponent<Rigidbody>();
                if (r == null || !g.activeInHierarchy) continue;
                if (r.moving) r.position = r.target;
                else if (!r.isKinematic) r.position += r.velocity * dt;
                r.moving = false;
            }

            List<Collider> live = Live();
            HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    // Any pair with a Rigidbody on one side counts, even a kinematic body against
                    // a static collider. In Unity that pair sends no collision messages, only
                    // trigger ones.
                    if ((ra == null && rb == null) || ra == rb || !Overlap(a, b)) continue;
                    now.Add(new KeyValuePair<Collider, Collider>(a, b));
                }
            }

            foreach (KeyValuePair<Collider, Collider> p in now)
            {
                bool trigger = p.Key.isTrigger || p.Value.isTrigger;
                // Only Enter is sent when a pair starts touching. Unity also sends a Stay message
                // on each step while the pair keeps touching; this code never does.
                if (!contacts.Contains(p)) Send(p.Key, p.Value, trigger ? "OnTriggerEnter" : "OnCollisionEnter");
                if (!trigger) PushOut(p.Key, p.Value);
            }
            foreach (KeyValuePair<Collider, Collider> p in contacts)
            {
                if (now.Contains(p) || !live.Contains(p.Key) || !live.Contains(p.Value)) continue;
                bool trigger = p.Key.isTrigger || p.Value.isTrigger;
                Send(p.Key, p.Value, trigger ? "OnTriggerExit" : "OnCollisionExit");
            }
            contacts = now;
        }

        static Vector3 Velocity(Collider c)
        {
            Rigidbody r = c.attachedRigidbody;
            return r == null ? Vector3.zero : r.velocity;
        }

        static void Send(Collider a, Collider b, string message)
        {
            bool trigger = message.StartsWith("OnTrigger");
            Vector3 rel = Velocity(a) - Velocity(b);
            SendTo(a, trigger ? (object)b : new Collision { collider = b, relativeVelocity = rel }, message);
            SendTo(b, trigger ? (object)a : new Collision { collider = a, relativeVelocity = -rel }, message);
        }

        static void SendTo(Collider c, object arg, string message)
        {
            foreach (MonoBehaviour mb in c.gameObject.GetComponents<MonoBehaviour>())
            {
                if (!mb.destroyed && mb.gameObject.activeInHierarchy) Host.Call(mb, message, arg);
            }
        }

        /// <summary>
        /// Moves a non-kinematic body out of the other collider and takes away its velocity into it.
        /// </summary>
        static void PushOut(Collider a, Collider b)
        {
            Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
            if (ra == null || ra.isKinematic)
            {
                if (rb == null || rb.isKinematic) return;
                Collider t = a;
                a = b;
                b = t;
                ra = rb;
            }
            SphereCollider s = a as SphereCollider;
            // Only a sphere is pushed, so a box body stays inside whatever it overlaps. Unity
            // separates any pair of non-trigger colliders.
            if (s == null) return;
            Vector3 c = s.WorldCenter, p = b.Closest(c);
            Vector3 n = c - p;
            float depth;
            if (n.sqrMagnitude > 1e-8f)
            {
                depth = s.radius - n.magnitude;
                n.Normalize();
            }
            else
            {
                // The center is inside the other collider: out through its top.
                n = Vector3.up;
                depth = s.radius + (b is BoxCollider ? ((BoxCollider)b).Max.y - c.y : 0);
            }
            ra.position += n * depth;
            float into = Vector3.Dot(ra.velocity, n);
            if (into < 0) ra.velocity -= n * into;
        }

        /// <summary>
        /// The nearest non-trigger collider along the ray; one that the ray starts inside is not hit.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.MaxValue)
        {
            hit = new RaycastHit();
            float best = maxDistance;
            bool found = false;
            // Triggers are skipped here, while Unity's Raycast hits them by default through
            // Physics.queriesHitTriggers.
            foreach (Collider c in Live().Where(x => !x.isTrigger))
            {
                float d;
                if (c.Raycast(ray, out d) && d <= best)
                {
                    best = d;
                    found = true;
                    // Only collider, distance and point are filled. Unity also gives the surface
                    // normal at the hit.
                    hit = new RaycastHit { collider = c, distance = d, point = ray.origin + ray.direction * d };
                }
            }
            return found;
        }
    }
}
