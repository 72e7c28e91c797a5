// A plain stand-in for the Unity engine, not the engine: 2D physics with axis-aligned shapes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    /// <summary>
    /// Holds only None, FreezeRotation and FreezeAll, unlike Unity, which also has FreezePositionX,
    /// FreezePositionY and FreezePosition; Simulate here acts only on FreezeAll and never turns a
    /// body.
    /// </summary>
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezeRotation = 4,
        FreezeAll = 7
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;
        public RigidbodyConstraints2D constraints;
        private RigidbodyType2D type;

        /// <summary>
        /// A body made Static loses its velocity.
        /// </summary>
        public RigidbodyType2D bodyType
        {
            get => type;
            set
            {
                type = value;
                if (value == RigidbodyType2D.Static)
                {
                    velocity = Vector2.zero;
                    angularVelocity = 0;
                }
            }
        }

        /// <summary>
        /// A force on a body of mass 1 over one fixed step.
        /// </summary>
        public void AddForce(Vector2 force)
        {
            // There is no mass, and the velocity changes at once by force times Time.deltaTime,
            // whereas Unity divides by the body's mass and applies the force during the next
            // physics step.
            velocity += force * Time.deltaTime;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal abstract Vector2 extents { get; }
        /// <summary>
        /// Bounds ignore the transform's rotation and scale, unlike Unity, whose colliders follow
        /// both.
        /// </summary>
        internal Vector2 min => (Vector2)transform.position + offset - extents;
        internal Vector2 max => (Vector2)transform.position + offset + extents;

        /// <summary>
        /// True while the two overlap or lie within the contact offset of each other.
        /// </summary>
        public bool IsTouching(Collider2D other)
        {
            const float contactOffset = 0.01f;
            // Tests the bounds as they are now, whereas Unity answers from the contacts of the
            // last physics step.
            return live && other.live
                && min.x <= other.max.x + contactOffset && other.min.x <= max.x + contactOffset
                && min.y <= other.max.y + contactOffset && other.min.y <= max.y + contactOffset;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 extents => size / 2;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// A circle is treated as its bounding square, unlike Unity, which collides a true circle.
        /// </summary>
        internal override Vector2 extents => new Vector2(radius, radius);
    }

    public class Collision2D
    {
        public Collider2D collider;
        public Rigidbody2D rigidbody;
        public GameObject gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
    }

    public struct Ray2D
    {
        public Vector2 origin;
        public Vector2 direction;

        public Ray2D(Vector2 origin, Vector2 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector2 GetPoint(float distance) => origin + direction * distance;
    }

    public struct LayerMask
    {
        /// <summary>
        /// The layer names, by layer number, that the host fills.
        /// </summary>
        public static readonly string[] names = new string[32];
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);

        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Select(NameToLayer).Where(i => i >= 0).Aggregate(0, (mask, i) => mask | 1 << i);
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        private static IEnumerable<Collider2D> Colliders(int layerMask = ~0)
        {
            return Engine.objects.SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.live && (layerMask & 1 << c.gameObject.layer) != 0);
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            return Colliders(layerMask).Where(c =>
            {
                float dx = Math.Clamp(point.x, c.min.x, c.max.x) - point.x;
                float dy = Math.Clamp(point.y, c.min.y, c.max.y) - point.y;
                return dx * dx + dy * dy <= radius * radius;
            }).ToArray();
        }

        /// <summary>
        /// The nearest collider along the ray, triggers included; a ray that starts inside one hits it at once.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            RaycastHit2D nearest = new RaycastHit2D();
            float best = distance;
            foreach (Collider2D c in Colliders(layerMask))
            {
                float enter = 0;
                float exit = distance;
                bool missed = false;
                foreach ((float o, float v, float lo, float hi) in new[] { (origin.x, d.x, c.min.x, c.max.x), (origin.y, d.y, c.min.y, c.max.y) })
                {
                    if (v == 0)
                    {
                        missed |= o < lo || o > hi;
                        continue;
                    }
                    float t1 = (lo - o) / v;
                    float t2 = (hi - o) / v;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (!missed && enter <= exit && enter <= best)
                {
                    best = enter;
                    nearest = new RaycastHit2D { collider = c, point = origin + d * enter };
                }
            }
            return nearest;
        }

        /// <summary>
        /// Moves the bodies, pushes dynamic ones out of solid colliders, then sends the enter messages
        /// once for each pair of colliders that starts to touch.
        /// </summary>
        internal static void Simulate(float dt)
        {
            List<Rigidbody2D> bodies = Engine.objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<Rigidbody2D>()).ToList();
            foreach (Rigidbody2D body in bodies.Where(b => b.bodyType != RigidbodyType2D.Static))
            {
                if (body.constraints == RigidbodyConstraints2D.FreezeAll)
                {
                    body.velocity = Vector2.zero;
                    continue;
                }
                if (body.bodyType == RigidbodyType2D.Dynamic)
                {
                    body.velocity += gravity * body.gravityScale * dt;
                }
                body.transform.position += (Vector3)(body.velocity * dt);
                if (body.bodyType == RigidbodyType2D.Dynamic)
                {
                    PushOut(body);
                }
            }

            var touching = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            foreach (Rigidbody2D body in bodies)
            {
                foreach (Collider2D mine in body.gameObject.components.OfType<Collider2D>())
                {
                    foreach (Collider2D other in Colliders().Where(c => c.gameObject != body.gameObject && mine.IsTouching(c)))
                    {
                        var pair = mine.gameObject.id < other.gameObject.id ? (mine, other) : (other, mine);
                        if (touching.Add(pair) && !contacts.Contains(pair))
                        {
                            entered.Add((mine, other));
                        }
                    }
                }
            }
            contacts = touching;
            // Only enter messages are sent; Unity also sends the Stay and Exit messages for
            // collisions and triggers.
            foreach ((Collider2D a, Collider2D b) in entered)
            {
                Enter(a, b);
                Enter(b, a);
            }
        }

        private static void PushOut(Rigidbody2D body)
        {
            foreach (Collider2D mine in body.gameObject.components.OfType<Collider2D>().Where(c => c.live && !c.isTrigger))
            {
                foreach (Collider2D other in Colliders().Where(c => c.gameObject != body.gameObject && !c.isTrigger))
                {
                    float dx = Math.Min(mine.max.x - other.min.x, other.max.x - mine.min.x);
                    float dy = Math.Min(mine.max.y - other.min.y, other.max.y - mine.min.y);
                    if (dx <= 0 || dy <= 0)
                    {
                        continue;
                    }
                    if (dx < dy)
                    {
                        float push = mine.min.x + mine.max.x < other.min.x + other.max.x ? -dx : dx;
                        body.transform.position += new Vector3(push, 0, 0);
                        if (body.velocity.x * push < 0)
                        {
                            body.velocity.x = 0;
                        }
                    }
                    else
                    {
                        float push = mine.min.y + mine.max.y < other.min.y + other.max.y ? -dy : dy;
                        body.transform.position += new Vector3(0, push, 0);
                        if (body.velocity.y * push < 0)
                        {
                            body.velocity.y = 0;
                        }
                    }
                }
            }
        }

        private static void Enter(Collider2D receiver, Collider2D other)
        {
            bool trigger = receiver.isTrigger || other.isTrigger;
            object message = trigger ? other
                : new Collision2D { collider = other, rigidbody = other.GetComponent<Rigidbody2D>(), gameObject = other.gameObject };
            foreach (MonoBehaviour behaviour in receiver.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Send(behaviour, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", message);
            }
        }
    }
}
