// Stand-in for the Unity engine (headless, for running the game's scripts here): plain 2D physics (motion and contact messages, no collision response).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1
    }

    public enum ForceMode2D
    {
        Impulse = 1
    }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public bool simulated = true;
        public float mass = 1f;
        public float gravityScale = 1f;
        public float drag;
        public Vector2 velocity;
        public float angularVelocity;
        private Vector2? moveTarget;

        public bool isKinematic
        {
            get => bodyType == RigidbodyType2D.Kinematic;
            set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
        }

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void MovePosition(Vector2 target)
        {
            moveTarget = target;
        }

        // An impulse changes a dynamic body's velocity at once.
        public void AddForce(Vector2 value, ForceMode2D mode)
        {
            // The mode argument is never read, so every call acts as an impulse, while Unity's
            // ForceMode2D.Force spreads the push over the physics step.
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                velocity += value / mass;
            }
        }

        // Dynamic: gravity, drag, velocity. Kinematic: its velocity only, as Unity. MovePosition wins for that step.
        internal void Step(float dt, Vector2 gravity)
        {
            var target = moveTarget;
            moveTarget = null;
            if (!simulated)
            {
                return;
            }
            if (target == null && bodyType == RigidbodyType2D.Dynamic)
            {
                velocity += gravity * gravityScale * dt;
                velocity *= 1f / (1f + dt * drag);
            }
            position = target ?? position + velocity * dt;
            // Spin never slows because the stub has no angular drag, while Unity's Rigidbody2D has
            // angularDrag with a default of 0.05.
            if (angularVelocity != 0f)
            {
                transform.rotation = Quaternion.AngleAxis(angularVelocity * dt, Vector3.forward) * transform.rotation;
            }
        }
    }

    public class Collision2D
    {
        /// <summary>
        /// Only the other collider is carried here, while Unity's Collision2D also reports contact
        /// points and relative velocity.
        /// </summary>
        public Collider2D collider { get; }

        internal Collision2D(Collider2D collider)
        {
            this.collider = collider;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal abstract Shape World();

        internal Shape Frame(Vector2 half, float radius)
        {
            var right = transform.rotation * Vector3.right;
            var length = (float)Math.Sqrt(right.x * right.x + right.y * right.y);
            var u = length > 1e-5f ? new Vector2(right.x / length, right.y / length) : new Vector2(1f, 0f);
            // The shape is centred on the transform position itself, because this stub has no
            // collider offset, which Unity's colliders add.
            return new Shape { Center = transform.position, U = u, V = new Vector2(-u.y, u.x), Half = half, Radius = radius };
        }
    }

    // A collider in the world: centre, box axes U and V, box half size (zero for a circle), radius (zero for a box).
    internal struct Shape
    {
        public Vector2 Center, U, V, Half;
        public float Radius;

        private static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;

        private float Reach(Vector2 axis) => Half.x * Math.Abs(Dot(U, axis)) + Half.y * Math.Abs(Dot(V, axis));

        public static bool Overlap(Shape a, Shape b)
        {
            if (a.Radius > 0f && b.Radius > 0f)
            {
                var d = b.Center - a.Center;
                return Dot(d, d) < (a.Radius + b.Radius) * (a.Radius + b.Radius);
            }
            if (a.Radius > 0f || b.Radius > 0f)
            {
                var circle = a.Radius > 0f ? a : b;
                var box = a.Radius > 0f ? b : a;
                var d = circle.Center - box.Center;
                var x = Mathf.Clamp(Dot(d, box.U), -box.Half.x, box.Half.x);
                var y = Mathf.Clamp(Dot(d, box.V), -box.Half.y, box.Half.y);
                var gap = d - (box.U * x + box.V * y);
                return Dot(gap, gap) < circle.Radius * circle.Radius;
            }
            foreach (var axis in new[] { a.U, a.V, b.U, b.V })
            {
                if (Math.Abs(Dot(b.Center - a.Center, axis)) >= a.Reach(axis) + b.Reach(axis))
                {
                    return false;
                }
            }
            return true;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Shape World()
        {
            var scale = transform.lossyScale;
            return Frame(new Vector2(size.x * Math.Abs(scale.x), size.y * Math.Abs(scale.y)) * 0.5f, 0f);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Shape World()
        {
            var scale = transform.lossyScale;
            return Frame(new Vector2(0f, 0f), radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y)));
        }
    }

    public static class Physics2D
    {
        private static readonly Vector2 Gravity = new Vector2(0f, -9.81f);
        private static HashSet<Pair> touching = new HashSet<Pair>();

        public static void Simulate(float step)
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.Step(step, Gravity);
            }

            // A collider takes part when enabled on an active object, and not held by a body that is not simulated.
            var colliders = new List<Collider2D>();
            var bodies = new List<Rigidbody2D>();
            var shapes = new List<Shape>();
            foreach (var collider in Object.FindObjectsOfType<Collider2D>())
            {
                var body = collider.attachedRigidbody;
                if (collider.isActiveAndEnabled && (body == null || body.simulated))
                {
                    colliders.Add(collider);
                    bodies.Add(body);
                    shapes.Add(collider.World());
                }
            }

            var now = new HashSet<Pair>();
            var entered = new List<Pair>();
            for (var i = 0; i < colliders.Count; i++)
            {
                for (var j = i + 1; j < colliders.Count; j++)
                {
                    // Only static-static pairs and colliders of one body are skipped, so
                    // kinematic-kinematic and kinematic-static pairs also get collision messages,
                    // which Unity sends them only when useFullKinematicContacts is set.
                    if ((bodies[i] == null && bodies[j] == null) || bodies[i] == bodies[j] || !Shape.Overlap(shapes[i], shapes[j]))
                    {
                        continue;
                    }
                    var pair = new Pair(colliders[i], colliders[j]);
                    now.Add(pair);
                    if (!touching.Contains(pair))
                    {
                        entered.Add(pair);
                    }
                }
            }
            touching = now;

            // Only enter messages are sent, while Unity also sends OnCollisionStay2D,
            // OnCollisionExit2D, OnTriggerStay2D and OnTriggerExit2D.
            var messages = new List<(GameObject target, string name, object argument)>();
            foreach (var pair in entered)
            {
                var trigger = pair.A.isTrigger || pair.B.isTrigger;
                Address(messages, pair.A, pair.B, trigger);
                Address(messages, pair.B, pair.A, trigger);
            }
            foreach (var message in messages)
            {
                message.target.SendMessage(message.name, message.argument, SendMessageOptions.DontRequireReceiver);
            }
        }

        private static void Address(List<(GameObject, string, object)> messages, Collider2D self, Collider2D other, bool trigger)
        {
            var name = trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D";
            var argument = trigger ? (object)other : new Collision2D(other);
            messages.Add((self.gameObject, name, argument));
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
            {
                messages.Add((body.gameObject, name, argument));
            }
        }

        private readonly struct Pair : IEquatable<Pair>
        {
            public readonly Collider2D A;
            public readonly Collider2D B;

            public Pair(Collider2D a, Collider2D b)
            {
                A = a;
                B = b;
            }

            public bool Equals(Pair other) =>
                (ReferenceEquals(A, other.A) && ReferenceEquals(B, other.B)) || (ReferenceEquals(A, other.B) && ReferenceEquals(B, other.A));

            public override bool Equals(object obj) => obj is Pair other && Equals(other);
            public override int GetHashCode() => RuntimeHelpers.GetHashCode(A) ^ RuntimeHelpers.GetHashCode(B);
        }
    }
}
