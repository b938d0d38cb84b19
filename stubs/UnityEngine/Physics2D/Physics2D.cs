// Stands in for UnityEngine.Physics2D: gravity, ignored pairs and layer pairs, and the plain step core's Engine runs each frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        // Colliders this close count as touching, so a body resting on the ground stays in contact.
        const float ContactSlop = 0.01f;

        static Vector2 _gravity = new Vector2(0f, -9.81f);
        static readonly HashSet<(Collider2D, Collider2D)> _ignored = new HashSet<(Collider2D, Collider2D)>();
        static readonly HashSet<(int, int)> _ignoredLayers = new HashSet<(int, int)>();
        static HashSet<(Collider2D, Collider2D)> _touching = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (ignore)
            {
                _ignored.Add((collider1, collider2));
                _ignored.Add((collider2, collider1));
                _touching.Remove((collider1, collider2));
                _touching.Remove((collider2, collider1));
            }
            else
            {
                _ignored.Remove((collider1, collider2));
                _ignored.Remove((collider2, collider1));
            }
        }

        // The layer collision matrix: colliders on two layers set to ignore each other never touch.
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore)
            {
                _ignoredLayers.Add((layer1, layer2));
                _ignoredLayers.Add((layer2, layer1));
            }
            else
            {
                _ignoredLayers.Remove((layer1, layer2));
                _ignoredLayers.Remove((layer2, layer1));
            }
        }

        static bool Ignored(Collider2D a, Collider2D b)
        {
            return _ignored.Contains((a, b)) || _ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer));
        }

        internal static bool AreTouching(Collider2D a, Collider2D b)
        {
            return _touching.Contains((a, b));
        }

        internal static void Reset()
        {
            _gravity = new Vector2(0f, -9.81f);
            _ignored.Clear();
            _ignoredLayers.Clear();
            _touching.Clear();
        }

        internal static void Simulate(float dt)
        {
            foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>())
                if (rb.gameObject.activeInHierarchy) rb.Step(dt, _gravity);

            var colliders = new List<Collider2D>();
            var bodies = new List<Rigidbody2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.isActiveAndEnabled) continue;
                colliders.Add(c);
                bodies.Add(c.attachedRigidbody);
            }
            _ignored.RemoveWhere(p => p.Item1 == null || p.Item2 == null);

            // Dynamic bodies rest on solid colliders that have no body or a kinematic one.
            for (int i = 0; i < colliders.Count; i++)
            {
                Rigidbody2D rb = bodies[i];
                if (rb == null || rb.isKinematic || colliders[i].isTrigger) continue;
                for (int j = 0; j < colliders.Count; j++)
                {
                    Rigidbody2D other = bodies[j];
                    if (colliders[j].isTrigger || (other != null && !other.isKinematic)) continue;
                    if (Ignored(colliders[i], colliders[j])) continue;
                    PushOut(rb, colliders[i].bounds, colliders[j].bounds);
                }
            }

            // Contacts: a pair starting to touch sends Enter to both sides.
            var touching = new HashSet<(Collider2D, Collider2D)>();
            var started = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = bodies[i], rb = bodies[j];
                    if (ra != null && ra == rb) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (trigger ? (ra == null && rb == null)
                                : !((ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic))) continue;
                    if (Ignored(a, b) || !Overlap(a.bounds, b.bounds, -ContactSlop)) continue;
                    touching.Add((a, b));
                    touching.Add((b, a));
                    if (!_touching.Contains((a, b))) started.Add((a, b));
                }
            }
            _touching = touching;

            foreach (var (a, b) in started)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, "OnTriggerEnter2D", b);
                    Send(b, "OnTriggerEnter2D", a);
                }
                else
                {
                    Send(a, "OnCollisionEnter2D", new Collision2D(b));
                    Send(b, "OnCollisionEnter2D", new Collision2D(a));
                }
            }
        }

        // The message goes to the collider's object, and to its body's object when that is another one.
        static void Send(Collider2D self, string message, object arg)
        {
            if (self == null) return;
            GameObject go = self.gameObject;
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody2D rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != go)
                rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        static bool Overlap(Bounds a, Bounds b, float margin)
        {
            return a.max.x - b.min.x > margin && b.max.x - a.min.x > margin
                && a.max.y - b.min.y > margin && b.max.y - a.min.y > margin;
        }

        // Moves the body out of the solid box and stops its motion into it: back to the side it came from this step
        // (also when it passed right through), or along the axis of smallest overlap when it started inside.
        static void PushOut(Rigidbody2D rb, Bounds mine, Bounds solid)
        {
            Vector3 back = rb.prevPosition - rb.transform.position;
            int sx = Side(mine.min.x + back.x, mine.max.x + back.x, solid.min.x, solid.max.x);
            int sy = Side(mine.min.y + back.y, mine.max.y + back.y, solid.min.y, solid.max.y);
            int nx = Side(mine.min.x, mine.max.x, solid.min.x, solid.max.x);
            int ny = Side(mine.min.y, mine.max.y, solid.min.y, solid.max.y);
            float dx = float.MaxValue, dy = float.MaxValue;
            if (nx == 0 && ny == 0)
            {
                if (sy == 0 || sx != 0) dx = Out(sx != 0 ? sx : Nearest(mine.min.x, mine.max.x, solid.min.x, solid.max.x), mine.min.x, mine.max.x, solid.min.x, solid.max.x);
                if (sx == 0 || sy != 0) dy = Out(sy != 0 ? sy : Nearest(mine.min.y, mine.max.y, solid.min.y, solid.max.y), mine.min.y, mine.max.y, solid.min.y, solid.max.y);
            }
            else if (nx == 0 && sy != 0 && ny == -sy) dy = Out(sy, mine.min.y, mine.max.y, solid.min.y, solid.max.y);
            else if (ny == 0 && sx != 0 && nx == -sx) dx = Out(sx, mine.min.x, mine.max.x, solid.min.x, solid.max.x);
            else return;

            Vector2 v = rb.velocity;
            if (Mathf.Abs(dx) < Mathf.Abs(dy))
            {
                rb.transform.position += new Vector3(dx, 0f, 0f);
                if (v.x * dx < 0f) v.x = 0f;
            }
            else
            {
                rb.transform.position += new Vector3(0f, dy, 0f);
                if (v.y * dy < 0f) v.y = 0f;
            }
            rb.velocity = v;
        }

        // On one axis: -1 when the span is wholly below the solid's, 1 when wholly above, 0 when they overlap.
        static int Side(float min, float max, float sMin, float sMax)
        {
            const float tol = 0.001f;
            return max <= sMin + tol ? -1 : min >= sMax - tol ? 1 : 0;
        }

        // The side of the solid nearer to leave by.
        static int Nearest(float min, float max, float sMin, float sMax)
        {
            return sMax - min < max - sMin ? 1 : -1;
        }

        // The move that puts the span on that side of the solid.
        static float Out(int side, float min, float max, float sMin, float sMax)
        {
            return side > 0 ? sMax - min : sMin - max;
        }
    }
}
