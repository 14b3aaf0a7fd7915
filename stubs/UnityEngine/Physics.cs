// Stand-in for the Unity engine, which can't run here: plain 2D physics. Bodies move by their
// velocity, constant forces change it, and circles that begin to overlap report the contact. No
// collision response, joints or torque.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1;
    }

    public class ConstantForce2D : Behaviour
    {
        public Vector2 force;
        public float torque;
    }

    public class SpringJoint2D : Behaviour
    {
        public float frequency;
    }

    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        static readonly HashSet<Tuple<int, int>> ignored = new HashSet<Tuple<int, int>>();
        static HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();

        /// <summary>
        /// Unity's version has a third argument that can turn a pair back on; here a pair, stored
        /// both ways round, stays ignored until Clear.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignored.Add(Tuple.Create(layer1, layer2));
            ignored.Add(Tuple.Create(layer2, layer1));
        }

        internal static void Clear()
        {
            ignored.Clear();
            touching.Clear();
        }

        internal static void Step()
        {
            var components = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();
            foreach (var body in components.OfType<Rigidbody2D>())
            {
                var force = body.GetComponent<ConstantForce2D>();
                if (force != null && force.enabled)
                {
                    body.velocity += force.force / body.mass * Time.deltaTime;
                }
                if (body.velocity.x != 0 || body.velocity.y != 0)
                {
                    body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
                }
            }

            // Contacts here need no Rigidbody2D on either object, unlike Unity, which sends
            // OnCollisionEnter2D only when at least one of the two has one.
            var colliders = components.OfType<CircleCollider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<Tuple<Collider2D, Collider2D>>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    if (ignored.Contains(Tuple.Create(a.gameObject.layer, b.gameObject.layer))
                        || ((Vector2)(a.transform.position - b.transform.position)).magnitude > a.radius + b.radius)
                    {
                        continue;
                    }
                    now.Add(Tuple.Create<Collider2D, Collider2D>(a, b));
                    if (!touching.Contains(Tuple.Create<Collider2D, Collider2D>(a, b)) && !touching.Contains(Tuple.Create<Collider2D, Collider2D>(b, a)))
                    {
                        Engine.SendToAll(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b });
                        Engine.SendToAll(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a });
                    }
                }
            }
            touching = now;
        }
    }
}
