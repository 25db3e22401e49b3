// Stand-in for the engine's 2D physics (Rigidbody2D, BoxCollider2D, triggers, blocking, Raycast):
// axis-aligned boxes, stepped once a frame by Engine.cs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        /// <summary>
        /// No gravity or drag acts here: velocity changes only when code sets it, unlike Unity's
        /// default gravity.
        /// </summary>
        public Vector2 velocity;
        public bool freezeRotation;
        internal Vector3? before;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal virtual Vector2 half => Vector2.zero;
        internal Vector2 centre => (Vector2)transform.position + offset;

        internal bool Overlaps(Collider2D other)
        {
            Vector2 a = centre, b = other.centre, ha = half, hb = other.half;
            // Boxes stay axis-aligned: rotation is ignored, unlike Unity's BoxCollider2D.
            return Math.Abs(a.x - b.x) < ha.x + hb.x - 1e-4f && Math.Abs(a.y - b.y) < ha.y + hb.y - 1e-4f;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 half
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2);
            }
        }
    }

    public class Collision2D
    {
        public Collider2D collider;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform => collider?.transform;
    }

    public static class Physics2D
    {
        static List<Collider2D> Colliders() => World.objects.Where(g => !g.destroyed && g.activeInHierarchy)
            .SelectMany(g => g.components).OfType<Collider2D>().Where(c => c.enabled).ToList();

        static IEnumerable<Rigidbody2D> Bodies() => World.objects.Where(g => !g.destroyed && g.activeInHierarchy)
            .SelectMany(g => g.components).OfType<Rigidbody2D>();

        internal static void Snapshot()
        {
            foreach (Rigidbody2D rb in Bodies()) rb.before = rb.transform.position;
        }

        internal static void Simulate()
        {
            foreach (Rigidbody2D rb in Bodies())
                rb.transform.position += (Vector3)(rb.velocity * Time.deltaTime);

            List<Collider2D> all = Colliders();
            var pairs = new HashSet<(GameObject, GameObject)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    // Trigger enter fires for any overlapping pair where one collider is a
                    // trigger, without the Rigidbody2D Unity requires, and no stay or exit
                    // messages are ever sent.
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !a.Overlaps(b)) continue;
                    var key = a.gameObject.id < b.gameObject.id ? (a.gameObject, b.gameObject) : (b.gameObject, a.gameObject);
                    if (pairs.Add(key) && !World.pairs.Contains(key)) entered.Add((a, b));
                }
            World.pairs = pairs;
            foreach (var (a, b) in entered)
            {
                Send(a.gameObject, b);
                Send(b.gameObject, a);
            }

            List<Collider2D> solid = Colliders().Where(c => !c.isTrigger).ToList();
            foreach (Rigidbody2D rb in Bodies().ToList())
            {
                List<Collider2D> own = solid.Where(c => c.gameObject == rb.gameObject).ToList();
                if (own.Count == 0) continue;
                World.contacts.TryGetValue(rb, out HashSet<Collider2D> before);
                HashSet<Collider2D> now = Touching(own, solid);
                List<Collider2D> fresh = now.Where(c => before == null || !before.Contains(c)).ToList();
                if (fresh.Count > 0 && rb.before.HasValue)
                {
                    // Blocking just puts the body back where it was before the frame, velocity
                    // unchanged, instead of Unity's contact resolution.
                    rb.transform.position = rb.before.Value;
                    foreach (MonoBehaviour b in rb.gameObject.components.OfType<MonoBehaviour>().ToList())
                        World.Call(b, "OnCollisionEnter2D", new Collision2D { collider = fresh[0] });
                    now = Touching(own, solid);
                }
                World.contacts[rb] = now;
            }
        }

        static HashSet<Collider2D> Touching(List<Collider2D> own, List<Collider2D> solid) =>
            new HashSet<Collider2D>(solid.Where(c => c.gameObject != own[0].gameObject && own.Any(o => o.Overlaps(c))));

        static void Send(GameObject to, Collider2D other)
        {
            if (to.destroyed) return;
            foreach (MonoBehaviour b in to.components.OfType<MonoBehaviour>().ToList())
                World.Call(b, "OnTriggerEnter2D", other);
        }

        /// <summary>The nearest enabled collider that the ray meets within distance.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            direction.Normalize();
            Collider2D best = null;
            float bestT = distance;
            foreach (Collider2D c in Colliders())
            {
                Vector2 lo = c.centre - c.half, hi = c.centre + c.half;
                float t0 = 0, t1 = distance;
                if (!Slab(origin.x, direction.x, lo.x, hi.x, ref t0, ref t1) || !Slab(origin.y, direction.y, lo.y, hi.y, ref t0, ref t1)) continue;
                if (t0 <= bestT) { bestT = t0; best = c; }
            }
            return new RaycastHit2D { collider = best };
        }

        static bool Slab(float o, float d, float lo, float hi, ref float t0, ref float t1)
        {
            if (Math.Abs(d) < 1e-6f) return o >= lo && o <= hi;
            float a = (lo - o) / d, b = (hi - o) / d;
            t0 = Math.Max(t0, Math.Min(a, b));
            t1 = Math.Min(t1, Math.Max(a, b));
            return t0 <= t1;
        }
    }
}
