// Stand-in for the engine's 2D physics, in its plainest form: bodies fall and take impulses, kinematic
// ones turn by MoveRotation and carry what hangs below them, and overlapping colliders get their enter
// messages. No bounce, push, friction or torque.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        // Not wrapped: it keeps growing past 360.
        public float rotation;
        internal float? NextRotation;

        // Applied in the next fixed step.
        public void MoveRotation(float angle)
        {
            NextRotation = angle;
        }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            // Mass is not taken into account: the change is as for a body of mass 1, where Unity
            // divides both modes by the body's mass.
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal Vector2 Center => transform.position;

        internal abstract float Radius { get; }

        // The point of this shape nearest to p.
        internal virtual Vector2 Closest(Vector2 p)
        {
            Vector2 offset = p - Center;
            return offset.magnitude <= Radius ? p : Center + offset.normalized * Radius;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float Radius => radius;
    }

    // Touches as the circle around the object that holds its points.
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];

        internal override float Radius => points.Max(p => p.magnitude);
    }

    // Axis-aligned around the object.
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override float Radius => size.magnitude / 2;

        internal override Vector2 Closest(Vector2 p)
        {
            return new Vector2(System.Math.Clamp(p.x, Center.x - size.x / 2, Center.x + size.x / 2), System.Math.Clamp(p.y, Center.y - size.y / 2, Center.y + size.y / 2));
        }
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        private static HashSet<(Collider2D, Collider2D)> _touching = new HashSet<(Collider2D, Collider2D)>();

        // One fixed step: turn, then move the bodies that aren't kinematic in world space, then tell
        // the pairs that began to overlap.
        internal static void Step()
        {
            float step = Time.fixedDeltaTime;
            List<Rigidbody2D> bodies = Engine.Live<Rigidbody2D>();
            // Only non-kinematic bodies move by their velocity here; Unity also moves kinematic
            // bodies by their velocity.
            var moving = bodies.Where(b => !b.isKinematic).Select(b => (Body: b, Position: b.transform.position, Rotation: b.transform.rotation)).ToList();
            foreach (Rigidbody2D body in bodies.Where(b => b.NextRotation != null))
            {
                body.rotation = body.NextRotation.Value;
                body.NextRotation = null;
                body.transform.rotation = Quaternion.Euler(0, 0, body.rotation);
            }
            foreach (var held in moving)
            {
                held.Body.velocity += gravity * step;
                held.Body.transform.position = held.Position + (Vector3)(held.Body.velocity * step);
                held.Body.transform.rotation = held.Rotation;
            }

            List<Collider2D> colliders = Engine.Live<Collider2D>().Where(c => c.enabled).ToList();
            Rigidbody2D[] owners = colliders.Select(c => c.GetComponentInParent<Rigidbody2D>()).ToArray();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    Rigidbody2D bodyA = owners[i];
                    Rigidbody2D bodyB = owners[j];
                    if (a == null || b == null || bodyA == bodyB || !Overlap(a, b))
                    {
                        continue;
                    }
                    touching.Add((a, b));
                    if (_touching.Contains((a, b)))
                    {
                        continue;
                    }
                    if (a.isTrigger || b.isTrigger)
                    {
                        Tell(a, "OnTriggerEnter2D", b);
                        Tell(b, "OnTriggerEnter2D", a);
                    }
                    else if (bodyA?.isKinematic == false || bodyB?.isKinematic == false)
                    {
                        Collider2D round = Round(a, b);
                        Collider2D other = round == a ? b : a;
                        Vector2 point = round.Center + (other.Center - round.Center).normalized * round.Radius;
                        Tell(a, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject, contacts = new[] { new ContactPoint2D { point = point } } });
                        Tell(b, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject, contacts = new[] { new ContactPoint2D { point = point } } });
                    }
                }
            }
            // Only enter messages exist here: pairs that stop touching are dropped without the
            // Exit or Stay messages Unity sends.
            _touching = touching;
        }

        private static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is BoxCollider2D boxA && b is BoxCollider2D boxB)
            {
                return Mathf.Abs(a.Center.x - b.Center.x) * 2 <= boxA.size.x + boxB.size.x && Mathf.Abs(a.Center.y - b.Center.y) * 2 <= boxA.size.y + boxB.size.y;
            }
            Collider2D round = Round(a, b);
            Collider2D other = round == a ? b : a;
            return (other.Closest(round.Center) - round.Center).magnitude <= round.Radius;
        }

        // The side measured as a circle: a CircleCollider2D where there is one, never a box beside a round shape.
        private static Collider2D Round(Collider2D a, Collider2D b) => b is CircleCollider2D || a is BoxCollider2D ? b : a;

        private static void Tell(Collider2D collider, string message, object argument)
        {
            foreach (MonoBehaviour script in collider.GetComponents<MonoBehaviour>().Where(s => s != null))
            {
                script.Send(message, argument);
            }
        }
    }
}
