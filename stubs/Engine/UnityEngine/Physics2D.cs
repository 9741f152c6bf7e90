// Stand-in for the Unity engine's 2D physics: rigidbodies moved by velocity, box/circle colliders and trigger enter messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public float mass { get; set; } = 1f;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            // This stub changes velocity at once, scaling Force mode by fixedDeltaTime; Unity
            // gathers forces and applies them during the next physics step.
            velocity += mode == ForceMode2D.Force ? force / mass * Time.fixedDeltaTime : force / mass;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        public Rigidbody2D attachedRigidbody => gameObject.GetComponentInParent<Rigidbody2D>();

        internal Vector2 Center => transform.TransformPoint(offset);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        // Half axes in world space: the box is Center ± AxisX ± AxisY.
        internal Vector2 AxisX => (Vector2)transform.TransformPoint(offset + new Vector2(size.x / 2f, 0f)) - Center;
        internal Vector2 AxisY => (Vector2)transform.TransformPoint(offset + new Vector2(0f, size.y / 2f)) - Center;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }
    }

    public static class Physics2D
    {
        const float MaxSubStep = 0.1f;
        internal static HashSet<(Collider2D, Collider2D)> pairs = new HashSet<(Collider2D, Collider2D)>();

        static readonly Vector2 gravity = new Vector2(0f, -9.81f);

        /// <summary>
        /// In this stub, bodies move only by velocity and gravity and pass through one another,
        /// while Unity's solid colliders collide and push bodies apart.
        /// </summary>
        internal static void Simulate(float dt)
        {
            var bodies = new List<Rigidbody2D>();
            var colliders = new List<Collider2D>();
            foreach (GameObject go in Host.AllLive())
            {
                if (go.activeInHierarchy)
                {
                    bodies.AddRange(go.GetComponents<Rigidbody2D>());
                    colliders.AddRange(go.GetComponents<Collider2D>());
                }
            }
            float maxMove = 0f;
            foreach (Rigidbody2D b in bodies)
            {
                b.velocity += gravity * b.gravityScale * dt;
                maxMove = Math.Max(maxMove, b.velocity.magnitude * dt);
            }
            int n = Math.Min(1000, Math.Max(1, (int)Math.Ceiling(maxMove / MaxSubStep)));
            float h = dt / n;
            for (int i = 0; i < n; i++)
            {
                foreach (Rigidbody2D b in bodies)
                {
                    if (!b.destroyed && b.gameObject.activeInHierarchy)
                    {
                        b.transform.position += (Vector3)(b.velocity * h);
                    }
                }
                TestTriggers(colliders);
            }
        }

        static bool Live(Collider2D c)
        {
            return !c.destroyed && c.enabled && !c.gameObject.destroyed && c.gameObject.activeInHierarchy;
        }

        static void TestTriggers(List<Collider2D> colliders)
        {
            var current = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                Collider2D a = colliders[i];
                if (!Live(a))
                {
                    continue;
                }
                Rigidbody2D ra = a.attachedRigidbody;
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D b = colliders[j];
                    if (!Live(b) || !a.isTrigger && !b.isTrigger)
                    {
                        continue;
                    }
                    Rigidbody2D rb = b.attachedRigidbody;
                    if (ra == null && rb == null || ra != null && ra == rb || !Overlap(a, b))
                    {
                        continue;
                    }
                    var key = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    current.Add(key);
                    if (!pairs.Contains(key))
                    {
                        entered.Add(key);
                    }
                }
            }
            pairs = current;
            foreach ((Collider2D a, Collider2D b) in entered)
            {
                // This stub sends only OnTriggerEnter2D; Unity also sends OnTriggerStay2D,
                // OnTriggerExit2D and the collision messages.
                a.gameObject.SendMessage("OnTriggerEnter2D", b, SendMessageOptions.DontRequireReceiver);
                b.gameObject.SendMessage("OnTriggerEnter2D", a, SendMessageOptions.DontRequireReceiver);
            }
        }

        internal static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
            {
                float r = ca.WorldRadius + cb.WorldRadius;
                return (ca.Center - cb.Center).sqrMagnitude < r * r;
            }
            if (a is BoxCollider2D ba && b is BoxCollider2D bb)
            {
                return !Separated(ba, bb, Perp(ba.AxisX)) && !Separated(ba, bb, Perp(ba.AxisY))
                    && !Separated(ba, bb, Perp(bb.AxisX)) && !Separated(ba, bb, Perp(bb.AxisY));
            }
            if (a is CircleCollider2D c1 && b is BoxCollider2D b1)
            {
                return CircleBox(c1, b1);
            }
            if (a is BoxCollider2D b2 && b is CircleCollider2D c2)
            {
                return CircleBox(c2, b2);
            }
            return false;
        }

        static Vector2 Perp(Vector2 v)
        {
            return new Vector2(-v.y, v.x);
        }

        static bool Separated(BoxCollider2D a, BoxCollider2D b, Vector2 n)
        {
            if (n.sqrMagnitude == 0f)
            {
                return false;
            }
            float ca = Vector2.Dot(a.Center, n);
            float cb = Vector2.Dot(b.Center, n);
            float ra = Math.Abs(Vector2.Dot(a.AxisX, n)) + Math.Abs(Vector2.Dot(a.AxisY, n));
            float rb = Math.Abs(Vector2.Dot(b.AxisX, n)) + Math.Abs(Vector2.Dot(b.AxisY, n));
            return Math.Abs(ca - cb) >= ra + rb;
        }

        static bool CircleBox(CircleCollider2D c, BoxCollider2D b)
        {
            Vector2 d = c.Center - b.Center;
            Vector2 ax = b.AxisX;
            Vector2 ay = b.AxisY;
            float s = ax.sqrMagnitude > 0f ? Mathf.Clamp(Vector2.Dot(d, ax) / ax.sqrMagnitude, -1f, 1f) : 0f;
            float t = ay.sqrMagnitude > 0f ? Mathf.Clamp(Vector2.Dot(d, ay) / ay.sqrMagnitude, -1f, 1f) : 0f;
            Vector2 closest = b.Center + ax * s + ay * t;
            float r = c.WorldRadius;
            return (c.Center - closest).sqrMagnitude < r * r;
        }
    }
}
