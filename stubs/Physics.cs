// Stand-in for the engine's 2D physics (UnityEngine): collider shapes that follow their transforms, overlap
// tests with collision and trigger messages at each fixed step, and the queries the game makes. It moves no
// body and has no gravity. Not the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public float mass = 1;
        public Vector2 velocity;
        public RigidbodyType2D bodyType;
        public bool simulated = true;
        public float gravityScale = 1;
        public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }

        /// <summary>An impulse adds F/m to the velocity; a force adds F/m per fixed step.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime);
    }

    public class Joint2D : Behaviour { public Rigidbody2D connectedBody; }
    public class FixedJoint2D : Joint2D { }
    public class HingeJoint2D : Joint2D { }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal abstract bool IsCircle { get; }
        internal abstract Vector2[] WorldPoints();
        internal Vector2 Center => transform.TransformPoint(offset);
        internal virtual float WorldRadius => 0;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override bool IsCircle => false;
        internal override Vector2[] WorldPoints()
        {
            float hx = size.x / 2, hy = size.y / 2;
            return new[] { new Vector2(-hx, -hy), new Vector2(hx, -hy), new Vector2(hx, hy), new Vector2(-hx, hy) }
                .Select(p => (Vector2)transform.TransformPoint(p + offset)).ToArray();
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override bool IsCircle => true;
        internal override Vector2[] WorldPoints() => new[] { Center };
        internal override float WorldRadius
        {
            get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        List<Vector2[]> paths = new List<Vector2[]> { new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) } };
        public int pathCount { get => paths.Count; set { while (paths.Count < value) paths.Add(new Vector2[0]); if (paths.Count > value) paths.RemoveRange(value, paths.Count - value); } }
        public Vector2[] GetPath(int index) => paths[index].ToArray();
        public void SetPath(int index, Vector2[] points) => paths[index] = points.ToArray();
        public Vector2[] points { get => GetPath(0); set => SetPath(0, value); }
        internal override bool IsCircle => false;
        internal override Vector2[] WorldPoints() => paths[0].Select(p => (Vector2)transform.TransformPoint(p + offset)).ToArray();
    }

    public struct ContactPoint2D { public Vector2 point; public Collider2D collider, otherCollider; }

    public class Collision2D
    {
        public Collider2D collider, otherCollider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody2D rigidbody => collider.attachedRigidbody;
        public ContactPoint2D[] contacts;
    }

    public struct RaycastHit2D
    {
        public Vector2 point;
        public float distance;
        public Collider2D collider;
        public Transform transform => collider ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        internal static void Reset() => touching.Clear();

        /// <summary>The enabled colliders, with their bodies, leaving out those whose body is not simulated.</summary>
        static List<(Collider2D collider, Rigidbody2D body)> Bodies() => World.LiveComponents().OfType<Collider2D>()
            .Where(c => c.enabled).Select(c => (c, c.attachedRigidbody)).Where(p => p.Item2 == null || p.Item2.simulated).ToList();

        static List<Collider2D> Colliders() => Bodies().Select(p => p.collider).ToList();

        /// <summary>One fixed step: enter, stay and exit messages for every pair of overlapping colliders.</summary>
        internal static void Step()
        {
            var all = Bodies();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i].collider, b = all[j].collider;
                    if (a.gameObject == b.gameObject) continue;
                    if (all[i].body != null && all[i].body == all[j].body) continue;
                    if (Overlap(a, b)) now.Add((a, b));
                }
            foreach (var (a, b) in now.ToList())
            {
                if (a.destroyed || b.destroyed) continue;
                bool trigger = a.isTrigger || b.isTrigger;
                if (!touching.Contains((a, b)))
                {
                    if (trigger) { World.SendToObject(a.gameObject, "OnTriggerEnter2D", b); World.SendToObject(b.gameObject, "OnTriggerEnter2D", a); }
                    else
                    {
                        var p = ContactPoint(a, b);
                        World.SendToObject(a.gameObject, "OnCollisionEnter2D", MakeCollision(b, a, p));
                        World.SendToObject(b.gameObject, "OnCollisionEnter2D", MakeCollision(a, b, p));
                    }
                }
                else if (trigger) { World.SendToObject(a.gameObject, "OnTriggerStay2D", b); World.SendToObject(b.gameObject, "OnTriggerStay2D", a); }
            }
            foreach (var (a, b) in touching.Where(p => !now.Contains(p)).ToList())
                if (!a.destroyed && !b.destroyed && (a.isTrigger || b.isTrigger))
                { World.SendToObject(a.gameObject, "OnTriggerExit2D", b); World.SendToObject(b.gameObject, "OnTriggerExit2D", a); }
            touching = now;
        }

        static Collision2D MakeCollision(Collider2D other, Collider2D self, Vector2 p) => new Collision2D
        {
            collider = other, otherCollider = self,
            contacts = new[] { new ContactPoint2D { point = p, collider = other, otherCollider = self } }
        };

        static Vector2 ContactPoint(Collider2D a, Collider2D b)
        {
            var pts = new List<Vector2>();
            if (!a.IsCircle && !b.IsCircle)
            {
                Vector2[] pa = a.WorldPoints(), pb = b.WorldPoints();
                pts.AddRange(pa.Where(p => Inside(pb, p)));
                pts.AddRange(pb.Where(p => Inside(pa, p)));
            }
            if (pts.Count == 0) return (a.Center + b.Center) / 2;
            return new Vector2(pts.Average(p => p.x), pts.Average(p => p.y));
        }

        internal static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a.IsCircle && b.IsCircle) return Vector2.Distance(a.Center, b.Center) <= a.WorldRadius + b.WorldRadius;
            if (a.IsCircle) return CirclePolygon(a.Center, a.WorldRadius, b.WorldPoints());
            if (b.IsCircle) return CirclePolygon(b.Center, b.WorldRadius, a.WorldPoints());
            return PolygonPolygon(a.WorldPoints(), b.WorldPoints());
        }

        static bool Inside(Vector2[] poly, Vector2 p)
        {
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
                if ((poly[i].y > p.y) != (poly[j].y > p.y) &&
                    p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
                    inside = !inside;
            return inside;
        }

        static float SegmentDistance(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float t = ab.sqrMagnitude < 1e-12f ? 0 : Mathf.Clamp01(Vector2.Dot(p - a, ab) / ab.sqrMagnitude);
            return Vector2.Distance(p, a + ab * t);
        }

        static bool CirclePolygon(Vector2 c, float r, Vector2[] poly)
        {
            if (poly.Length == 0) return false;
            if (Inside(poly, c)) return true;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
                if (SegmentDistance(c, poly[j], poly[i]) <= r) return true;
            return false;
        }

        static bool SegmentsCross(Vector2 p1, Vector2 p2, Vector2 q1, Vector2 q2, out float t)
        {
            t = 0;
            Vector2 r = p2 - p1, s = q2 - q1;
            float d = r.x * s.y - r.y * s.x;
            if (Math.Abs(d) < 1e-12f) return false;
            Vector2 qp = q1 - p1;
            t = (qp.x * s.y - qp.y * s.x) / d;
            float u = (qp.x * r.y - qp.y * r.x) / d;
            return t >= 0 && t <= 1 && u >= 0 && u <= 1;
        }

        static bool PolygonPolygon(Vector2[] a, Vector2[] b)
        {
            if (a.Length == 0 || b.Length == 0) return false;
            if (a.Any(p => Inside(b, p)) || b.Any(p => Inside(a, p))) return true;
            for (int i = 0, j = a.Length - 1; i < a.Length; j = i++)
                for (int k = 0, l = b.Length - 1; k < b.Length; l = k++)
                    if (SegmentsCross(a[j], a[i], b[l], b[k], out _)) return true;
            return false;
        }

        static bool InMask(Collider2D c, int mask) => (mask & (1 << c.gameObject.layer)) != 0;

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1) =>
            Colliders().Where(c => InMask(c, layerMask) && (c.IsCircle
                ? Vector2.Distance(point, c.Center) <= radius + c.WorldRadius
                : CirclePolygon(point, radius, c.WorldPoints()))).ToArray();

        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = -1)
        {
            var q = Quaternion.Euler(0, 0, angle);
            var box = new[] { new Vector2(-1, -1), new Vector2(1, -1), new Vector2(1, 1), new Vector2(-1, 1) }
                .Select(p => point + (Vector2)(q * new Vector3(p.x * size.x / 2, p.y * size.y / 2))).ToArray();
            return Colliders().Where(c => InMask(c, layerMask) && (c.IsCircle
                ? CirclePolygon(c.Center, c.WorldRadius, box) : PolygonPolygon(box, c.WorldPoints()))).ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            var hit = new RaycastHit2D();
            Vector2 dir = direction.normalized, end = origin + dir * Math.Min(distance, 1e6f);
            float best = float.MaxValue;
            foreach (var c in Colliders().Where(c => InMask(c, layerMask)))
            {
                float d = float.MaxValue;
                if (c.IsCircle)
                {
                    Vector2 oc = origin - c.Center;
                    float bq = Vector2.Dot(oc, dir), cq = oc.sqrMagnitude - c.WorldRadius * c.WorldRadius, disc = bq * bq - cq;
                    if (cq <= 0) d = 0;
                    else if (disc >= 0 && -bq - (float)Math.Sqrt(disc) >= 0) d = -bq - (float)Math.Sqrt(disc);
                }
                else
                {
                    var poly = c.WorldPoints();
                    if (Inside(poly, origin)) d = 0;
                    else
                        for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
                            if (SegmentsCross(origin, end, poly[j], poly[i], out float t)) d = Math.Min(d, t * Vector2.Distance(origin, end));
                }
                if (d <= distance && d < best) { best = d; hit = new RaycastHit2D { collider = c, distance = d, point = origin + dir * d }; }
            }
            return hit;
        }
    }
}
