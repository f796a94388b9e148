// Stands in for the Unity engine: plain 2D physics, boxes with triggers and raycasts, no collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Component
    {
        public bool isTrigger;

        // A box scaled by its transform's localScale
        internal Vector2 Size()
        {
            // Only the box size times the absolute localScale, centred on the transform position;
            // rotation, the collider offset and a polygon's points are ignored, unlike Unity.
            var size = this is BoxCollider2D box ? box.size : new Vector2(1, 1);
            var scale = transform.localScale;
            return new Vector2(size.x * Mathf.Abs(scale.x), size.y * Mathf.Abs(scale.y));
        }

        internal Vector2 Center()
        {
            return new Vector2(transform.position.x, transform.position.y);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    // A unit box
    public class PolygonCollider2D : Collider2D
    {
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    // 3D: only for the scratch script Cavia, which the level doesn't place; the force does nothing
    public class Rigidbody : Component
    {
        public void AddForce(Vector3 force)
        {
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        // Every enabled collider that the segment touches, one that it starts inside included
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
        {
            // Hits come in scene order, and the direction is not normalized, so distance counts in
            // multiples of its length; Unity normalizes the direction and sorts hits by distance.
            var hits = new List<RaycastHit2D>();
            foreach (var collider in Colliders())
            {
                var center = collider.Center();
                var size = collider.Size();
                float enter = 0;
                float exit = distance;
                if (Slab(origin.x, direction.x, center.x - size.x / 2, center.x + size.x / 2, ref enter, ref exit)
                    && Slab(origin.y, direction.y, center.y - size.y / 2, center.y + size.y / 2, ref enter, ref exit))
                {
                    hits.Add(new RaycastHit2D { collider = collider });
                }
            }
            return hits.ToArray();
        }

        static bool Slab(float origin, float direction, float min, float max, ref float enter, ref float exit)
        {
            if (direction == 0)
            {
                return origin >= min && origin <= max;
            }
            float t1 = (min - origin) / direction;
            float t2 = (max - origin) / direction;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }

        static List<Collider2D> Colliders()
        {
            var colliders = new List<Collider2D>();
            foreach (var gameObject in Engine.objects)
            {
                foreach (var component in gameObject.components)
                {
                    if (component is Collider2D collider && Engine.Receives(collider))
                    {
                        colliders.Add(collider);
                    }
                }
            }
            return colliders;
        }

        // Moves the bodies, then sends the trigger messages of the overlaps that end, begin and go on
        internal static void Step(float seconds)
        {
            foreach (var gameObject in Engine.objects)
            {
                var body = gameObject.GetComponent<Rigidbody2D>();
                if (body != null && gameObject.activeSelf)
                {
                    var position = gameObject.transform.position;
                    gameObject.transform.position = new Vector3(position.x + body.velocity.x * seconds, position.y + body.velocity.y * seconds, position.z);
                }
            }
            var colliders = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    // Any pair with a trigger gets messages here, whereas Unity also needs a
                    // Rigidbody2D on one of the two.
                    if ((colliders[i].isTrigger || colliders[j].isTrigger) && colliders[i].gameObject != colliders[j].gameObject && Overlap(colliders[i], colliders[j]))
                    {
                        now.Add((colliders[i], colliders[j]));
                    }
                }
            }
            foreach (var pair in touching)
            {
                if (!now.Contains(pair))
                {
                    Message(pair, "OnTriggerExit2D");
                }
            }
            foreach (var pair in now)
            {
                if (!touching.Contains(pair))
                {
                    Message(pair, "OnTriggerEnter2D");
                }
                Message(pair, "OnTriggerStay2D");
            }
            touching = now;
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2 centerA = a.Center(), centerB = b.Center(), sizeA = a.Size(), sizeB = b.Size();
            return Mathf.Abs(centerA.x - centerB.x) < (sizeA.x + sizeB.x) / 2 && Mathf.Abs(centerA.y - centerB.y) < (sizeA.y + sizeB.y) / 2;
        }

        static void Message((Collider2D a, Collider2D b) pair, string message)
        {
            Send(pair.a.gameObject, message, pair.b);
            Send(pair.b.gameObject, message, pair.a);
        }

        // To the scripts of an object still active in the scene
        static void Send(GameObject gameObject, string message, Collider2D other)
        {
            foreach (var component in gameObject.components.ToArray())
            {
                if (component is MonoBehaviour behaviour && Engine.Receives(behaviour))
                {
                    Engine.Send(behaviour, message, other);
                }
            }
        }
    }
}
