// Stand-in for Unity's physics (UnityEngine), plain: boxes along the axes only. Rigidbody and BoxCollider
// (gravity, AddForce, stopping at solid colliders, OnCollisionEnter, OnTriggerStay), Rigidbody2D and
// BoxCollider2D (gravity, OnTriggerEnter2D) and Physics2D.Raycast.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled { get; set; } = true;
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal (Vector3 min, Vector3 max) Box() => Physics.Box(transform.position, transform.lossyScale, center, size);
    }

    public class BoxCollider : Collider { }

    public class Collision
    {
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;

        internal Collision(Collider other) => collider = other;
    }

    public class Rigidbody : Component
    {
        bool kinematic;
        public Vector3 velocity;
        public float mass = 1f;
        [NonSerialized] internal Vector3 force;
        [NonSerialized] internal HashSet<Collider> contacts = new HashSet<Collider>();

        public bool isKinematic
        {
            get => kinematic;
            set
            {
                kinematic = value;
                velocity = Vector3.zero;
                contacts.Clear();
            }
        }

        // ForceMode.Force: the force acts over the next physics step.
        public void AddForce(Vector3 f) => force += f;
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public float gravityScale = 1f;
        public float mass = 1f;
        public Vector2 velocity;
        [NonSerialized] internal HashSet<Collider2D> touching = new HashSet<Collider2D>();
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
        public bool enabled { get; set; } = true;
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);

        internal (Vector3 min, Vector3 max) Box()
        {
            var (min, max) = Physics.Box(transform.position, transform.lossyScale, offset, size);
            return (new Vector3(min.x, min.y, -1), new Vector3(max.x, max.y, 1));
        }
    }

    public class BoxCollider2D : Collider2D { }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider ? collider.transform : null;
    }

    public static class Physics2D
    {
        // The nearest 2D collider along the ray, triggers too; distance 0 when the ray starts inside one.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            var hit = new RaycastHit2D { distance = float.MaxValue };
            foreach (Collider2D c in Physics.Colliders2D())
            {
                var (min, max) = c.Box();
                float near = 0f, far = float.MaxValue;
                for (int i = 0; i < 2; i++)
                {
                    float o = i == 0 ? origin.x : origin.y, d = i == 0 ? direction.x : direction.y;
                    float lo = Physics.Axis(min, i), hi = Physics.Axis(max, i);
                    if (Math.Abs(d) < 1e-9f)
                    {
                        if (o < lo || o > hi) far = -1f;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near < hit.distance) hit = new RaycastHit2D { collider = c, distance = near };
            }
            if (!hit.collider) hit.distance = 0f;
            return hit;
        }
    }

    static class Physics
    {
        const float Gravity = -9.81f, Epsilon = 1e-4f;

        internal static float Axis(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;

        static Vector3 With(Vector3 v, int i, float f) => new Vector3(i == 0 ? f : v.x, i == 1 ? f : v.y, i == 2 ? f : v.z);

        internal static (Vector3, Vector3) Box(Vector3 position, Vector3 scale, Vector3 center, Vector3 size)
        {
            Vector3 mid = position + Vector3.Scale(scale, center), s = Vector3.Scale(scale, size);
            Vector3 half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2f;
            return (mid - half, mid + half);
        }

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b)
        {
            for (int i = 0; i < 3; i++)
                if (Math.Min(Axis(a.max, i), Axis(b.max, i)) - Math.Max(Axis(a.min, i), Axis(b.min, i)) <= Epsilon) return false;
            return true;
        }

        internal static List<Collider2D> Colliders2D() => Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToList();

        internal static void Step(float dt)
        {
            List<Collider> colliders = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToList();
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                Collider own = body.GetComponent<Collider>();
                // A body with no Collider of its own is skipped entirely here, so it neither falls
                // nor moves; in Unity a Rigidbody without a collider still moves under gravity and
                // by its velocity.
                if (own == null) continue;
                List<Collider> others = colliders.Where(c => c.gameObject != body.gameObject).ToList();
                if (!body.isKinematic)
                {
                    body.velocity += (Vector3.up * Gravity + body.force / body.mass) * dt;
                    body.force = Vector3.zero;
                    var now = new HashSet<Collider>();
                    for (int i = 0; i < 3; i++)
                    {
                        var before = own.Box();
                        float v = Axis(body.velocity, i);
                        body.transform.position = With(body.transform.position, i, Axis(body.transform.position, i) + v * dt);
                        foreach (Collider c in others.Where(c => !c.isTrigger))
                        {
                            var box = own.Box();
                            var solid = c.Box();
                            if (!Overlap(box, solid) || Overlap(before, solid)) continue;
                            float push = v > 0 ? Axis(solid.Item1, i) - Axis(box.Item2, i) : Axis(solid.Item2, i) - Axis(box.Item1, i);
                            body.transform.position = With(body.transform.position, i, Axis(body.transform.position, i) + push);
                            body.velocity = With(body.velocity, i, 0f);
                            now.Add(c);
                        }
                    }
                    // OnCollisionEnter goes only to the moving body's object here, while Unity
                    // sends collision messages to the objects on both sides of the contact.
                    foreach (Collider c in now.Where(c => !body.contacts.Contains(c)).ToList())
                        Engine.Send(body.gameObject, "OnCollisionEnter", new Collision(c));
                    body.contacts = now;
                }
                // Likewise OnTriggerStay goes only to the body's object, while Unity also tells
                // the trigger's object.
                foreach (Collider c in others.Where(c => c.isTrigger && Overlap(own.Box(), c.Box())))
                    Engine.Send(body.gameObject, "OnTriggerStay", c);
            }

            List<Collider2D> colliders2D = Colliders2D();
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (body.bodyType == RigidbodyType2D.Static)
                {
                    body.touching.Clear();
                    continue;
                }
                // A Kinematic 2D body has its velocity cleared here and never moves; in Unity a
                // Kinematic Rigidbody2D still moves by its velocity and only ignores gravity and
                // forces.
                if (body.bodyType == RigidbodyType2D.Dynamic)
                {
                    body.velocity += new Vector2(0, Gravity * body.gravityScale * dt);
                    body.transform.position += (Vector3)(body.velocity * dt);
                }
                else body.velocity = Vector2.zero;
                Collider2D own = body.GetComponent<Collider2D>();
                if (own == null) continue;
                var now = new HashSet<Collider2D>(colliders2D.Where(c => c.gameObject != body.gameObject && (c.isTrigger || own.isTrigger) && Overlap(own.Box(), c.Box())));
                // OnTriggerEnter2D reaches only the body's object here, not also the other
                // collider's object as in Unity.
                foreach (Collider2D c in now.Where(c => !body.touching.Contains(c)).ToList())
                    Engine.Send(body.gameObject, "OnTriggerEnter2D", c);
                body.touching = now;
            }
        }
    }
}
