// Stand-in for Unity: plain physics. A BoxCollider is an axis-aligned box at its object's position;
// a Rigidbody moves by its velocity and gravity and stops where it touches a solid collider.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePosition = 14,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
    }

    public struct Bounds
    {
        public Vector3 min, max;

        internal bool Intersects(Bounds other) =>
            min.x <= other.max.x && other.min.x <= max.x && min.y <= other.max.y && other.min.y <= max.y && min.z <= other.max.z && other.min.z <= max.z;
    }

    public abstract class Collider : Component
    {
        public bool isTrigger { get; set; }
        public abstract Bounds bounds { get; }
        internal Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                // Rotation is ignored and there is no center offset; Unity's bounds enclose the
                // rotated box.
                Vector3 half = Vector3.Multiply(size, transform.lossyScale) * 0.5f;
                return new Bounds { min = transform.position - half, max = transform.position + half };
            }
        }
    }

    public class Collision
    {
        internal Collision(GameObject gameObject) => this.gameObject = gameObject;

        public GameObject gameObject { get; }
    }

    public class Rigidbody : Component
    {
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Vector3 linearVelocity { get; set; }
        public bool useGravity { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }

        /// <summary>
        /// Moves at once; Unity moves a kinematic body there during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) => this.position = position;
    }

    public static class Physics
    {
        public static Vector3 gravity { get; } = new Vector3(0, -9.81f, 0);

        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static bool Solid((Collider a, Collider b) pair) => !pair.a.isTrigger && !pair.b.isTrigger;

        internal static void Step(float deltaTime)
        {
            var live = Engine.objects.Where(g => g.activeInHierarchy && !g.destroyed).SelectMany(g => g.components).ToList();
            foreach (var body in live.OfType<Rigidbody>())
            {
                // A body touching any solid collider stops dead and gravity no longer pulls it;
                // Unity resolves the contact and lets it slide, bounce or fall away.
                bool resting = contacts.Any(c => Solid(c) && (c.Item1.attachedRigidbody == body || c.Item2.attachedRigidbody == body));
                if (resting || (body.constraints & RigidbodyConstraints.FreezePosition) == RigidbodyConstraints.FreezePosition)
                {
                    body.linearVelocity = Vector3.zero;
                    continue;
                }
                if (body.useGravity) body.linearVelocity += gravity * deltaTime;
                body.position += body.linearVelocity * deltaTime;
            }

            // Pairs with a Rigidbody on one side at least, never two colliders of one Rigidbody.
            var colliders = live.OfType<Collider>().ToList();
            var touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                    if (bodyA == bodyB || !a.bounds.Intersects(b.bounds)) continue;
                    touching.Add((a, b));
                    if (contacts.Contains((a, b))) continue;
                    if (!Solid((a, b)))
                    {
                        Engine.Send(a.gameObject, "OnTriggerEnter", b);
                        Engine.Send(b.gameObject, "OnTriggerEnter", a);
                        continue;
                    }
                    if (bodyA != null) bodyA.linearVelocity = Vector3.zero;
                    if (bodyB != null) bodyB.linearVelocity = Vector3.zero;
                    Engine.Send(a.gameObject, "OnCollisionEnter", new Collision(b.gameObject));
                    Engine.Send(b.gameObject, "OnCollisionEnter", new Collision(a.gameObject));
                }
            }
            foreach (var (a, b) in contacts)
            {
                // Solid pairs that part send nothing; Unity would send OnCollisionExit.
                if (touching.Contains((a, b)) || Solid((a, b)) || !colliders.Contains(a) || !colliders.Contains(b)) continue;
                Engine.Send(a.gameObject, "OnTriggerExit", b);
                Engine.Send(b.gameObject, "OnTriggerExit", a);
            }
            contacts = touching;
        }
    }
}
