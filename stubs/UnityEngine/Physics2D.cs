// Stand-in for the Unity engine's 2D physics, plain: bodies move by their velocity (kinematic ones
// do not); an enabled joint keeps its body at its offset from the connected body, and a hinge with
// its motor on turns it round the anchor; box and circle colliders of different fighters (layers
// "Ragdoll0".."Ragdoll5") that come to overlap get OnCollisionEnter2D and are pushed apart; static
// colliders (no body, other layers: the arena walls) stop bodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly Dictionary<int, string> layers = new Dictionary<int, string>
        {
            { 0, "Default" }, { 1, "TransparentFX" }, { 2, "Ignore Raycast" }, { 4, "Water" }, { 5, "UI" },
            { 8, "Ragdoll0" }, { 9, "Ragdoll1" }, { 10, "Ragdoll2" }, { 11, "Ragdoll3" }, { 12, "Ragdoll4" },
            { 13, "Ragdoll5" }, { 14, "RagdollEmpty" }
        };

        public static int NameToLayer(string layerName)
        {
            foreach (var pair in layers)
            {
                if (pair.Value == layerName) return pair.Key;
            }
            return -1;
        }

        public static string LayerToName(int layer)
        {
            string name;
            return layers.TryGetValue(layer, out name) ? name : string.Empty;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }

        internal static bool IsFighter(int layer) { return layer >= 8 && layer <= 13; }

        internal static bool IsStatic(int layer) { return !IsFighter(layer) && layer != 14 && layer != 2; }
    }

    /// <summary>
    /// Bodies here move only by their velocity, with no gravity, drag, mass or forces, unlike
    /// Unity, where a dynamic body with the default gravity scale falls under Physics2D.gravity.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        internal Vector2 center { get { return transform.TransformPoint(offset); } }

        /// <summary>Half size of the axis-aligned box round the collider, turned and scaled.</summary>
        internal abstract Vector2 halfExtents { get; }

        public Bounds bounds { get { return new Bounds(center, (Vector3)(halfExtents * 2f)); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 halfExtents
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                float hx = Math.Abs(size.x * scale.x) * 0.5f, hy = Math.Abs(size.y * scale.y) * 0.5f;
                double r = transform.worldAngle * Math.PI / 180.0;
                float c = (float)Math.Abs(Math.Cos(r)), s = (float)Math.Abs(Math.Sin(r));
                return new Vector2(c * hx + s * hy, s * hx + c * hy);
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float worldRadius
        {
            get { Vector3 scale = transform.lossyScale; return radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y)); }
        }

        internal override Vector2 halfExtents { get { return new Vector2(worldRadius, worldRadius); } }
    }

    public struct JointMotor2D
    {
        public float motorSpeed;
        public float maxMotorTorque;
    }

    public struct JointAngleLimits2D
    {
        public float min;
        public float max;
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public Vector2 anchor;
        [NonSerialized] internal bool placed;
        internal Vector3 pivotLocal, armLocal;
        internal float angle0;

        public float jointAngle { get; protected set; }

        internal virtual void Turn(float dt) { }

        /// <summary>Puts the body back at its offset from the connected body, turned by the joint angle.</summary>
        internal void Keep(Rigidbody2D body, float dt)
        {
            Transform own = body.transform, other = connectedBody.transform;
            if (!placed)
            {
                Vector3 anchorWorld = own.TransformPoint(anchor);
                pivotLocal = other.InverseTransformPoint(anchorWorld);
                armLocal = Transform.Rotate(own.position - anchorWorld, -own.worldAngle);
                angle0 = own.worldAngle - other.worldAngle - jointAngle;
                placed = true;
            }
            Turn(dt);
            float angle = other.worldAngle + angle0 + jointAngle;
            Vector3 before = own.position;
            Vector3 after = other.TransformPoint(pivotLocal) + Transform.Rotate(armLocal, angle);
            own.eulerAngles = new Vector3(0, 0, angle);
            own.position = new Vector3(after.x, after.y, before.z);
            body.velocity = dt > 0 ? (Vector2)((after - before) / dt) : Vector2.zero;
        }
    }

    public class HingeJoint2D : Joint2D
    {
        public bool useMotor;
        public bool useLimits;
        public JointMotor2D motor;
        public JointAngleLimits2D limits;

        internal override void Turn(float dt)
        {
            // The motor turns at motorSpeed with no torque limit, and the limits are applied only
            // while the motor is off; in Unity maxMotorTorque bounds the motor, and the limits
            // still hold while it runs.
            if (useMotor) jointAngle += motor.motorSpeed * dt;
            else if (useLimits) jointAngle = Mathf.Clamp(jointAngle, limits.min, limits.max);
        }
    }

    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            var probe = new List<Collider2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector2 push;
                if (Overlap(point, radius, c, out push)) probe.Add(c);
            }
            return probe.ToArray();
        }

        internal static void Step(float dt)
        {
            Joint2D[] joints = Object.FindObjectsOfType<Joint2D>().Where(j => j.enabled && j.connectedBody != null).ToArray();
            var jointed = new HashSet<GameObject>(joints.Select(j => j.gameObject));
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (body.isKinematic || jointed.Contains(body.gameObject)) continue;
                Transform t = body.transform;
                t.position = t.position + (Vector3)(body.velocity * dt);
            }
            foreach (Joint2D joint in joints.OrderBy(j => Depth(j, joints, 0)))
            {
                Rigidbody2D body = joint.GetComponent<Rigidbody2D>();
                if (body != null && !body.isKinematic) joint.Keep(body, dt);
            }
            Collide();
        }

        static int Depth(Joint2D joint, Joint2D[] joints, int guard)
        {
            Joint2D up = joints.FirstOrDefault(j => j.gameObject == joint.connectedBody.gameObject);
            return up == null || guard > 32 ? 0 : 1 + Depth(up, joints, guard + 1);
        }

        static void Collide()
        {
            // Triggers are dropped from the contact pass, so no OnTriggerEnter2D is ever sent,
            // unlike Unity, which sends trigger messages for overlapping triggers.
            Collider2D[] all = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && !c.isTrigger).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
            {
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    int la = a.gameObject.layer, lb = b.gameObject.layer;
                    bool fighters = LayerMask.IsFighter(la) && LayerMask.IsFighter(lb) && la != lb;
                    bool wallA = a.attachedRigidbody == null && LayerMask.IsStatic(la);
                    bool wallB = b.attachedRigidbody == null && LayerMask.IsStatic(lb);
                    // Only fighters on two different Ragdoll layers, or a body against a static
                    // wall, are tested. Same-layer fighters and all other pairs never collide,
                    // unlike Unity's default collision matrix, where every layer collides with
                    // every layer.
                    if (!fighters && wallA == wallB) continue;
                    Vector2 push;
                    if (!Overlap(a, b, out push)) continue;
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (fighters)
                    {
                        now.Add((a, b));
                        // Only the enter message is sent, and only between fighters; Unity also
                        // sends OnCollisionStay2D and OnCollisionExit2D, and sends
                        // OnCollisionEnter2D when a body hits a static collider.
                        if (!touching.Contains((a, b))) Enter(a, b, ra, rb);
                        // Each side is shifted by half the overlap, whatever its mass, and
                        // velocities stay as they were, unlike Unity's solver, which resolves
                        // contacts by mass with impulses.
                        Move(ra, push * 0.5f);
                        Move(rb, -push * 0.5f);
                    }
                    else if (wallA)
                    {
                        Stop(rb, -push);
                    }
                    else
                    {
                        Stop(ra, push);
                    }
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Enter(Collider2D a, Collider2D b, Rigidbody2D ra, Rigidbody2D rb)
        {
            Vector2 va = ra != null ? ra.velocity : Vector2.zero, vb = rb != null ? rb.velocity : Vector2.zero;
            Engine.SendCollision(a.gameObject, new Collision2D { collider = b, otherCollider = a, relativeVelocity = va - vb });
            Engine.SendCollision(b.gameObject, new Collision2D { collider = a, otherCollider = b, relativeVelocity = vb - va });
        }

        static void Move(Rigidbody2D body, Vector2 by)
        {
            if (body == null || body.isKinematic) return;
            body.transform.position = body.transform.position + (Vector3)by;
        }

        /// <summary>Pushes a body out of a wall and takes away its speed into the wall.</summary>
        static void Stop(Rigidbody2D body, Vector2 by)
        {
            if (body == null || body.isKinematic) return;
            Move(body, by);
            Vector2 normal = by.normalized;
            float into = body.velocity.x * normal.x + body.velocity.y * normal.y;
            if (into < 0) body.velocity = body.velocity - normal * into;
        }

        /// <summary>Whether two colliders overlap; push moves a out of b.</summary>
        static bool Overlap(Collider2D a, Collider2D b, out Vector2 push)
        {
            var circle = a as CircleCollider2D;
            if (circle != null) return Overlap(circle.center, circle.worldRadius, b, out push);
            circle = b as CircleCollider2D;
            if (circle != null)
            {
                bool hit = Overlap(circle.center, circle.worldRadius, a, out push);
                push = -push;
                return hit;
            }
            Vector2 d = a.center - b.center, ea = a.halfExtents, eb = b.halfExtents;
            float px = ea.x + eb.x - Math.Abs(d.x), py = ea.y + eb.y - Math.Abs(d.y);
            push = Vector2.zero;
            if (px <= 0 || py <= 0) return false;
            push = px < py ? new Vector2(px * Mathf.Sign(d.x), 0) : new Vector2(0, py * Mathf.Sign(d.y));
            return true;
        }

        /// <summary>Whether a circle overlaps a collider; push moves the circle out of it.</summary>
        static bool Overlap(Vector2 point, float radius, Collider2D other, out Vector2 push)
        {
            push = Vector2.zero;
            var circle = other as CircleCollider2D;
            if (circle != null)
            {
                Vector2 d = point - circle.center;
                float depth = radius + circle.worldRadius - d.magnitude;
                if (depth <= 0) return false;
                push = (d.magnitude > 1e-5f ? d.normalized : new Vector2(1, 0)) * depth;
                return true;
            }
            Vector2 c = other.center, e = other.halfExtents;
            var closest = new Vector2(Mathf.Clamp(point.x, c.x - e.x, c.x + e.x), Mathf.Clamp(point.y, c.y - e.y, c.y + e.y));
            Vector2 away = point - closest;
            if (away.magnitude >= radius) return false;
            if (away.magnitude > 1e-5f)
            {
                push = away.normalized * (radius - away.magnitude);
            }
            else
            {
                Vector2 d = point - c;
                float px = e.x + radius - Math.Abs(d.x), py = e.y + radius - Math.Abs(d.y);
                push = px < py ? new Vector2(px * Mathf.Sign(d.x), 0) : new Vector2(0, py * Mathf.Sign(d.y));
            }
            return true;
        }

        internal static void Reset() { touching.Clear(); }
    }
}
