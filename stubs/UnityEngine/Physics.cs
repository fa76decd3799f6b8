// Stand-in for the Unity engine: plain 2D physics (axis-aligned boxes and circles), queries and particles.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float mass = 1;
        [NonSerialized] internal Vector2 force, stepVelocity;

        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += f / mass;
            else force += f;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        // The body on this object or the nearest parent that has one.
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parentT)
                {
                    var b = t.gameObject.GetComponent<Rigidbody2D>();
                    if (b) return b;
                }
                return null;
            }
        }

        internal Vector2 Center
        {
            get { var s = transform.lossyScale; return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y); }
        }

        internal abstract Vector2 Half { get; }
        internal Vector2 Min => Center - Half;
        internal Vector2 Max => Center + Half;
        internal virtual float Radius => -1;

        internal bool Contains(Vector2 p) => Radius >= 0
            ? (p - Center).magnitude <= Radius
            : p.x >= Min.x && p.x <= Max.x && p.y >= Min.y && p.y <= Max.y;

        // Distance from the point to the shape (0 inside).
        internal float DistanceTo(Vector2 p)
        {
            if (Radius >= 0) return Math.Max(0, (p - Center).magnitude - Radius);
            var q = new Vector2(Mathf.Clamp(p.x, Min.x, Max.x), Mathf.Clamp(p.y, Min.y, Max.y));
            return (p - q).magnitude;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Half { get { var s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) / 2; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Radius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
        internal override Vector2 Half => new Vector2(Radius, Radius);
    }

    public class Collision2D
    {
        public Collider2D collider;
        public Vector2 relativeVelocity;
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        const float Skin = 0.01f;

        static Collider2D[] Colliders() => Engine.Live().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabledField).ToArray();

        static bool IsOwn(Collider2D c, Transform root)
        {
            for (var t = c.transform; t != null; t = t.parentT) if (t == root) return true;
            return false;
        }

        static float Overlap(Collider2D a, Collider2D b, int axis) => axis == 0
            ? Math.Min(a.Max.x, b.Max.x) - Math.Max(a.Min.x, b.Min.x)
            : Math.Min(a.Max.y, b.Max.y) - Math.Max(a.Min.y, b.Min.y);

        static bool Touching(Collider2D a, Collider2D b)
        {
            if (a.Radius >= 0) return b.DistanceTo(a.Center) <= a.Radius + Skin;
            if (b.Radius >= 0) return a.DistanceTo(b.Center) <= b.Radius + Skin;
            return Overlap(a, b, 0) >= -Skin && Overlap(a, b, 1) >= -Skin;
        }

        // Moves each body by its velocity under gravity, stopping it against solid colliders that are not its own,
        // then sends enter and exit messages for new and ended contacts.
        internal static void Step(float dt)
        {
            var all = Colliders();
            var bodies = Engine.Live().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b).ToArray();
            foreach (var body in bodies)
            {
                body.velocity += (gravity * body.gravityScale + body.force / body.mass) * dt;
                body.force = Vector2.zero;
                body.stepVelocity = body.velocity;
                var t = body.transform;
                var own = all.Where(c => !c.isTrigger && c.attachedRigidbody == body).ToArray();
                var solid = all.Where(c => !c.isTrigger && !IsOwn(c, t)).ToArray();
                for (int axis = 0; axis < 2; axis++)
                {
                    float v = axis == 0 ? body.velocity.x : body.velocity.y;
                    if (v == 0) continue;
                    t.position += axis == 0 ? new Vector3(v * dt, 0, 0) : new Vector3(0, v * dt, 0);
                    foreach (var c in own)
                        foreach (var s in solid)
                        {
                            if (Overlap(c, s, 0) <= 1e-4f || Overlap(c, s, 1) <= 1e-4f) continue;
                            float push = v > 0 ? -Overlap(c, s, axis) : Overlap(c, s, axis);
                            // Hitting a collider only pushes the body out and zeroes that velocity
                            // axis: no friction, bounce or rotation, unlike Unity's solver.
                            t.position += axis == 0 ? new Vector3(push, 0, 0) : new Vector3(0, push, 0);
                            if (axis == 0) body.velocity.x = 0; else body.velocity.y = 0;
                        }
                }
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var a in all)
            {
                var ab = a.attachedRigidbody;
                if (!ab) continue;
                foreach (var b in all)
                {
                    var bb = b.attachedRigidbody;
                    if (b == a || bb == ab || (bb && now.Contains((b, a))) || !Touching(a, b)) continue;
                    now.Add((a, b));
                    if (!contacts.Contains((a, b)) && !contacts.Contains((b, a))) Enter(a, b);
                }
            }
            // Only trigger pairs get an exit message; Unity also sends OnCollisionExit2D and the
            // Stay messages, which this stub never sends.
            foreach (var (a, b) in contacts)
                if (!now.Contains((a, b)) && !now.Contains((b, a)) && (a.isTrigger || b.isTrigger) && a && b)
                {
                    Send(a, b, "OnTriggerExit2D", b);
                    Send(b, a, "OnTriggerExit2D", a);
                }
            contacts = now;
        }

        static void Enter(Collider2D a, Collider2D b)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Send(a, b, "OnTriggerEnter2D", b);
                Send(b, a, "OnTriggerEnter2D", a);
                return;
            }
            Vector2 va = a.attachedRigidbody ? a.attachedRigidbody.stepVelocity : Vector2.zero;
            Vector2 vb = b.attachedRigidbody ? b.attachedRigidbody.stepVelocity : Vector2.zero;
            Send(a, b, "OnCollisionEnter2D", new Collision2D { collider = b, relativeVelocity = vb - va });
            Send(b, a, "OnCollisionEnter2D", new Collision2D { collider = a, relativeVelocity = va - vb });
        }

        // To the collider's object, and to its body's object when that is another (a child collider).
        static void Send(Collider2D to, Collider2D other, string message, object arg)
        {
            var body = to.attachedRigidbody;
            Engine.SendTo(to.gameObject, message, arg);
            if (body && body.gameObject != to.gameObject) Engine.SendTo(body.gameObject, message, arg);
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1) =>
            Colliders().FirstOrDefault(c => ((1 << c.gameObject.layer) & layerMask) != 0 && c.DistanceTo(point) <= radius);

        /// <summary>
        /// Layers are ignored, so objects on Ignore Raycast are hit too, and circles are tested as
        /// their bounding boxes; Unity's default mask skips that layer and tests the real circle.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Cast(origin, direction, null);

        // The first collider along the ray; for a zero direction, the one under the point.
        internal static RaycastHit2D Cast(Vector2 origin, Vector2 direction, Func<Collider2D, bool> skip)
        {
            var hit = new RaycastHit2D { distance = float.MaxValue };
            var d = direction.normalized;
            foreach (var c in Colliders())
            {
                if (skip != null && skip(c)) continue;
                float t;
                if (d == Vector2.zero) { if (!c.Contains(origin)) continue; t = 0; }
                else
                {
                    float near = 0, far = float.MaxValue;
                    for (int axis = 0; axis < 2; axis++)
                    {
                        float o = axis == 0 ? origin.x : origin.y, dir = axis == 0 ? d.x : d.y;
                        float lo = axis == 0 ? c.Min.x : c.Min.y, hi = axis == 0 ? c.Max.x : c.Max.y;
                        if (Math.Abs(dir) < 1e-6f) { if (o < lo || o > hi) far = -1; continue; }
                        float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
                        near = Math.Max(near, Math.Min(t1, t2));
                        far = Math.Min(far, Math.Max(t1, t2));
                    }
                    if (near > far) continue;
                    t = near;
                }
                if (t < hit.distance) hit = new RaycastHit2D { collider = c, distance = t };
            }
            return hit;
        }
    }

    // Each emitted particle travels along the system's up axis; the first solid collider it meets, outside the
    // system's own hierarchy, gets OnParticleCollision(system object), and the system's object gets it back.
    public class ParticleSystem : Component
    {
        public void Emit(int count)
        {
            for (int i = 0; i < count; i++)
            {
                var root = transform.root;
                // Each particle resolves at once in this call, along the up axis, unlike Unity,
                // where emitted particles move over later frames and collide only with the
                // collision module on.
                var hit = Physics2D.Cast(transform.position, transform.up, c => c.isTrigger || c.transform.root == root);
                if (!hit.collider) continue;
                Engine.SendTo(hit.collider.gameObject, "OnParticleCollision", gameObject);
                Engine.SendTo(gameObject, "OnParticleCollision", hit.collider.gameObject);
            }
        }
    }
}
