// Stands in for the Unity engine (UnityEngine), which can't run here: 2D circle colliders, triggers and queries.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        /// <summary>
        /// A collider type without an override counts as a single point here, while in Unity every
        /// collider has its own shape.
        /// </summary>
        internal virtual float WorldRadius => 0;

        internal Vector3 Center
        {
            get
            {
                Transform t = transform;
                Vector3 c = t.position + t.rotation * Vector3.Scale(t.lossyScale, offset);
                return new Vector3(c.x, c.y, 0);
            }
        }

        internal bool Running => !IsDead && enabled && gameObject.activeInHierarchy;

        // the Rigidbody2D that this collider belongs to, or null
        internal Rigidbody2D Body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D b = t.gameObject.GetComponent<Rigidbody2D>();
                    if (b != null)
                    {
                        return b;
                    }
                }
                return null;
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }
    }

    /// <summary>
    /// Empty here: a body only groups the colliders under it for trigger pairing and for
    /// RaycastHit2D.transform; Unity's Rigidbody2D also moves, falls under gravity and collides.
    /// </summary>
    public class Rigidbody2D : Component
    {
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;

        public Transform transform
        {
            get
            {
                if (collider == null)
                {
                    return null;
                }
                Rigidbody2D b = collider.Body;
                return b != null ? b.transform : collider.transform;
            }
        }
    }

    public static class Physics2D
    {
        static List<Collider2D> All(int layerMask)
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (GameObject g in World.objects)
            {
                if ((layerMask & (1 << g.layer)) != 0 && g.activeInHierarchy)
                {
                    foreach (Component c in g.components)
                    {
                        if (c is Collider2D col && col.Running)
                        {
                            list.Add(col);
                        }
                    }
                }
            }
            return list;
        }

        // where along the ray (from 0) the circle is met, or -1
        static float Meet(Vector3 origin, Vector3 dir, float distance, Vector3 center, float r)
        {
            Vector3 f = origin - center;
            f.z = 0;
            float c = Vector3.Dot(f, f) - r * r;
            if (c <= 0)
            {
                return 0;
            }
            if (dir.sqrMagnitude == 0)
            {
                return -1;
            }
            float b = Vector3.Dot(f, dir);
            float disc = b * b - c;
            if (disc < 0)
            {
                return -1;
            }
            float t = -b - MathF.Sqrt(disc);
            return t >= 0 && t <= distance ? t : -1;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector3 dir = ((Vector3)direction).normalized;
            RaycastHit2D best = new RaycastHit2D();
            float bestT = float.MaxValue;
            foreach (Collider2D c in All(layerMask))
            {
                float t = Meet(origin, dir, distance, c.Center, c.WorldRadius);
                if (t >= 0 && t < bestT)
                {
                    bestT = t;
                    best.collider = c;
                    best.distance = t;
                    best.point = (Vector3)origin + dir * t;
                }
            }
            return best;
        }

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            Vector3 dir = ((Vector3)direction).normalized;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in All(layerMask))
            {
                float t = Meet(origin, dir, distance, c.Center, c.WorldRadius + radius);
                if (t >= 0)
                {
                    hits.Add(new RaycastHit2D { collider = c, distance = t, point = (Vector3)origin + dir * t });
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        static void Tell(Collider2D to, string message, Collider2D other)
        {
            if (to.Running)
            {
                foreach (Component c in to.gameObject.components.ToArray())
                {
                    if (c is MonoBehaviour m && !m.IsDead)
                    {
                        World.Call(m, message, other, true);
                    }
                }
            }
        }

        // the physics step: trigger messages for pairs that start, go on and stop touching, where one side has a body
        internal static void Step(HashSet<(Collider2D, Collider2D)> touching)
        {
            List<Collider2D> all = All(-1);
            List<(Collider2D, Collider2D)> now = new List<(Collider2D, Collider2D)>();
            Vector3[] centers = new Vector3[all.Count];
            float[] radii = new float[all.Count];
            Rigidbody2D[] bodies = new Rigidbody2D[all.Count];
            for (int i = 0; i < all.Count; i++)
            {
                centers[i] = all[i].Center;
                radii[i] = all[i].WorldRadius;
                bodies[i] = all[i].Body;
            }
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    if ((all[i].isTrigger || all[j].isTrigger) && !ReferenceEquals(bodies[i], bodies[j])
                        && (centers[i] - centers[j]).magnitude < radii[i] + radii[j])
                    {
                        now.Add((all[i], all[j]));
                    }
                }
            }
            HashSet<(Collider2D, Collider2D)> before = new HashSet<(Collider2D, Collider2D)>(touching);
            touching.Clear();
            foreach ((Collider2D a, Collider2D b) in now)
            {
                touching.Add((a, b));
                string message = before.Remove((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Tell(a, message, b);
                Tell(b, message, a);
            }
            foreach ((Collider2D a, Collider2D b) in before)
            {
                Tell(a, "OnTriggerExit2D", b);
                Tell(b, "OnTriggerExit2D", a);
            }
        }

        // a collider being destroyed stops touching the others
        internal static void Remove(HashSet<(Collider2D, Collider2D)> touching, Collider2D gone)
        {
            foreach ((Collider2D a, Collider2D b) in new List<(Collider2D, Collider2D)>(touching))
            {
                if (ReferenceEquals(a, gone) || ReferenceEquals(b, gone))
                {
                    touching.Remove((a, b));
                    Tell(ReferenceEquals(a, gone) ? b : a, "OnTriggerExit2D", gone);
                }
            }
        }
    }
}
