// Stand-in for the Unity engine: 2D bodies and colliders. Each step dynamic bodies gain gravity,
// bodies move by their velocity and spin, and colliders meet as world axis-aligned boxes; there is
// no bounce, only the trigger and collision messages.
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

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1;
        public RigidbodyType2D bodyType { get; set; }
        float angularVelocity;

        public bool isKinematic
        {
            get => bodyType == RigidbodyType2D.Kinematic;
            set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
        }

        public Vector2 position => transform.position;

        /// <summary>
        /// A force over one step on a body of mass 1; off the centre it also spins the body.
        /// </summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position)
        {
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                Vector2 arm = position - this.position;
                velocity += force * Engine.FrameTime;
                angularVelocity += (arm.x * force.y - arm.y * force.x) * Engine.FrameTime * Mathf.Rad2Deg;
            }
        }

        public void AddTorque(float torque)
        {
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                angularVelocity += torque * Engine.FrameTime * Mathf.Rad2Deg;
            }
        }

        internal void Step(float dt)
        {
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                velocity += Physics2D.gravity * gravityScale * dt;
            }
            if (bodyType != RigidbodyType2D.Static)
            {
                transform.position += (Vector3)(velocity * dt);
                if (angularVelocity != 0)
                {
                    transform.rotation = Quaternion.Euler(0, 0, angularVelocity * dt) * transform.rotation;
                }
            }
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Step(float dt)
        {
            foreach (Rigidbody2D rb in Live<Rigidbody2D>())
            {
                rb.Step(dt);
            }
            List<Collider2D> colliders = Live<Collider2D>().Where(c => c.enabled).ToList();
            List<Rigidbody2D> bodies = colliders.Select(c => c.attachedRigidbody).ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    if ((bodies[i] || bodies[j]) && bodies[i] != bodies[j] && a.Overlaps(b))
                    {
                        now.Add((a, b));
                        if (!touching.Contains((a, b)))
                        {
                            Meet(a, b, a.isTrigger || b.isTrigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
                        }
                    }
                }
            }
            // Only triggers get an exit here. OnCollisionExit2D and the Stay messages are never
            // sent, though Unity sends them. A pair whose collider was disabled, deactivated or
            // destroyed also gets no OnTriggerExit2D, unlike Unity, where
            // Physics2D.callbacksOnDisable is on by default.
            foreach ((Collider2D a, Collider2D b) in touching.Where(p => !now.Contains(p)).ToList())
            {
                if (colliders.Contains(a) && colliders.Contains(b) && (a.isTrigger || b.isTrigger))
                {
                    Meet(a, b, "OnTriggerExit2D");
                }
            }
            touching = now;
        }

        static IEnumerable<T> Live<T>()
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToList();
        }

        static void Meet(Collider2D a, Collider2D b, string message)
        {
            Tell(a, b, message);
            Tell(b, a, message);
        }

        /// <summary>
        /// As in Unity, disabled scripts get these messages too.
        /// </summary>
        static void Tell(Collider2D self, Collider2D other, string message)
        {
            if (!self || !other)
            {
                return;
            }
            object arg = message == "OnCollisionEnter2D" ? new Collision2D { collider = other } : (object)other;
            foreach (MonoBehaviour mb in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                mb.Send(message, arg);
            }
        }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
    }

    /// <summary>
    /// An empty 3D body: nothing moves or collides, unlike Unity's Rigidbody.
    /// </summary>
    public class Rigidbody : Component
    {
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal Vector2 extent = new Vector2(1, 1);

        /// <summary>
        /// The body on this object or the nearest parent.
        /// </summary>
        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
                    if (rb)
                    {
                        return rb;
                    }
                }
                return null;
            }
        }

        void Box(out Vector2 min, out Vector2 max)
        {
            min = new Vector2(float.MaxValue, float.MaxValue);
            max = new Vector2(float.MinValue, float.MinValue);
            for (int i = 0; i < 4; i++)
            {
                Vector3 p = transform.TransformPoint(new Vector3((i % 2 - 0.5f) * extent.x, (i / 2 - 0.5f) * extent.y));
                min = new Vector2(Math.Min(min.x, p.x), Math.Min(min.y, p.y));
                max = new Vector2(Math.Max(max.x, p.x), Math.Max(max.y, p.y));
            }
        }

        internal bool Overlaps(Collider2D other)
        {
            Box(out Vector2 minA, out Vector2 maxA);
            other.Box(out Vector2 minB, out Vector2 maxB);
            return minA.x <= maxB.x && minB.x <= maxA.x && minA.y <= maxB.y && minB.y <= maxA.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size
        {
            get => extent;
            set => extent = value;
        }
    }

    /// <summary>
    /// A line one unit long along x.
    /// </summary>
    public class EdgeCollider2D : Collider2D
    {
        EdgeCollider2D()
        {
            extent = new Vector2(1, 0);
        }
    }

    /// <summary>
    /// Joins nothing: enabling or disabling it only flips the flag, whereas Unity's joint holds the
    /// body to its anchor.
    /// </summary>
    public class HingeJoint2D : Behaviour
    {
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }
}
