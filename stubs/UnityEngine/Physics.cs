// Part of the Unity engine stand-in: plain physics. Colliders are world-space boxes; no gravity,
// no contacts solved. Overlaps send trigger and collision messages as Unity does.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        internal virtual Vector3 Size { get { return Vector3.one; } }
        internal virtual Vector3 Center { get { return Vector3.zero; } }
        internal void Box(out Vector3 min, out Vector3 max)
        {
            var s = Vector3.Scale(transform.lossyScale, Size);
            var half = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)) * 0.5f;
            var c = transform.TransformPoint(Center);
            min = c - half;
            max = c + half;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 Size { get { return size; } }
        internal override Vector3 Center { get { return center; } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;
        public int direction = 1;
        internal override Vector3 Size
        {
            get
            {
                float d = radius * 2, h = Mathf.Max(height, d);
                return direction == 0 ? new Vector3(h, d, d) : direction == 2 ? new Vector3(d, d, h) : new Vector3(d, h, d);
            }
        }
        internal override Vector3 Center { get { return center; } }
    }

    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;
        public Vector3 velocity { get; private set; }
        /// <summary>
        /// Always true in this stub, unlike Unity, which sets it from whether the last Move touched
        /// ground below.
        /// </summary>
        public bool isGrounded { get { return true; } }
        internal override Vector3 Size { get { return new Vector3(radius * 2, Mathf.Max(height, radius * 2), radius * 2); } }
        internal override Vector3 Center { get { return center; } }
        /// <summary>Moves by the motion; nothing blocks it.</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            if (!enabled) return CollisionFlags.None;
            transform.position += motion;
            velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
            return CollisionFlags.None;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1;
        public Vector3 velocity { get; set; }
        /// <summary>
        /// Adds force divided by mass straight to velocity, as Unity's impulse mode does; Unity's
        /// default force mode also scales that change by the fixed time step.
        /// </summary>
        public void AddForce(Vector3 force) { velocity += force / mass; }
    }

    public class Collision
    {
        public Vector3 relativeVelocity { get; internal set; }
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static bool Live(Collider c) { return c && c.enabled && c.gameObject.activeInHierarchy; }
        static bool Body(Collider c) { return c.attachedRigidbody != null || c.GetComponentInParent<CharacterController>() != null; }
        static Vector3 Velocity(Collider c)
        {
            var rb = c.attachedRigidbody;
            if (rb != null) return rb.isKinematic ? Vector3.zero : rb.velocity;
            var cc = c.GetComponentInParent<CharacterController>();
            return cc != null ? cc.velocity : Vector3.zero;
        }
        static bool Moving(Collider c) { var rb = c.attachedRigidbody; return rb != null && !rb.isKinematic; }

        internal static void Step()
        {
            foreach (var rb in Host.components.OfType<Rigidbody>().ToList())
                if (!rb.destroyed && !rb.isKinematic && rb.gameObject.activeInHierarchy) rb.transform.position += rb.velocity * Time.fixedDeltaTime;

            var live = Host.components.OfType<Collider>().Where(Live).ToList();
            var boxes = live.Select(c => { c.Box(out var min, out var max); return (min, max); }).ToList();
            var bodies = live.Select(Body).ToList();
            var moving = live.Select(Moving).ToList();
            var now = new HashSet<(Collider, Collider)>();
            var events = new List<(Collider, Collider, string)>();
            var exits = new List<(Collider, Collider, string)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    if (a.gameObject == b.gameObject) continue;
                    var (amin, amax) = boxes[i];
                    var (bmin, bmax) = boxes[j];
                    if (amax.x < bmin.x || bmax.x < amin.x || amax.y < bmin.y || bmax.y < amin.y || amax.z < bmin.z || bmax.z < amin.z) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (trigger ? !(bodies[i] || bodies[j]) : !(moving[i] || moving[j])) continue;
                    var key = (a, b);
                    now.Add(key);
                    bool was = touching.Contains(key);
                    // Non-trigger pairs that keep touching get no OnCollisionStay here, whereas
                    // Unity sends it every physics step while contact lasts.
                    if (trigger) events.Add((a, b, was ? "OnTriggerStay" : "OnTriggerEnter"));
                    else if (!was) events.Add((a, b, "OnCollisionEnter"));
                }
            foreach (var key in touching.Where(k => !now.Contains(k) && Live(k.Item1) && Live(k.Item2)))
                exits.Add((key.Item1, key.Item2, key.Item1.isTrigger || key.Item2.isTrigger ? "OnTriggerExit" : "OnCollisionExit"));
            touching = now;

            foreach (var (a, b, message) in exits.Concat(events))
            {
                if (message.StartsWith("OnTrigger"))
                {
                    if (a) Host.SendMessage(a.gameObject, message, b);
                    if (b) Host.SendMessage(b.gameObject, message, a);
                }
                else
                {
                    var v = Velocity(a) - Velocity(b);
                    if (a) Host.SendMessage(a.gameObject, message, new Collision { collider = b, relativeVelocity = v });
                    if (b) Host.SendMessage(b.gameObject, message, new Collision { collider = a, relativeVelocity = -v });
                }
            }
        }

        internal static void Reset() { touching.Clear(); }
    }
}
