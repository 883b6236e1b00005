// Stand-in helper (no Unity counterpart): a collider's shape in world space for one physics step,
// either a swept sphere (a segment a-b plus a radius: a sphere when a == b, else a capsule) or an
// oriented box, with the overlap and closest-point tests between them.
namespace UnityEngine
{
    internal sealed class PhysicsShape
    {
        public Collider collider;
        public bool isBox;
        public Vector3 a, b;                 // swept sphere: segment ends
        public float radius;                 // swept sphere: radius (0 for a box)
        public Vector3 center;               // middle of the shape
        public Vector3[] axes;               // box: unit axes in world space
        public Vector3 half;                 // box: half extents along the axes
        public float bound;                  // radius of a sphere about center that holds the shape

        public static PhysicsShape Capsule(Collider c, Vector3 a, Vector3 b, float radius)
        {
            return new PhysicsShape { collider = c, a = a, b = b, radius = radius, center = (a + b) * 0.5f, bound = (a - b).magnitude * 0.5f + radius };
        }

        public static PhysicsShape Box(Collider c, Vector3 center, Vector3 x, Vector3 y, Vector3 z, Vector3 half)
        {
            return new PhysicsShape { collider = c, isBox = true, center = center, axes = new[] { x, y, z }, half = half, bound = half.magnitude };
        }

        /// <summary>
        /// True when the shapes overlap or touch; normal then points from other towards this one
        /// (from the closest points where they are apart, else from centre to centre; an
        /// approximation that is only used for the collision impulse).
        /// </summary>
        public bool Overlaps(PhysicsShape other, out Vector3 normal)
        {
            normal = Vector3.zero;
            var d = center - other.center;
            float reach = bound + other.bound;
            if (d.sqrMagnitude > reach * reach) return false;
            bool hit;
            Vector3 p, q;
            if (!isBox && !other.isBox)
            {
                SegmentSegment(a, b, other.a, other.b, out p, out q);
                hit = (p - q).sqrMagnitude <= (radius + other.radius) * (radius + other.radius);
            }
            else if (!isBox)
            {
                other.SegmentToBox(a, b, out p, out q);
                hit = (p - q).sqrMagnitude <= radius * radius;
            }
            else if (!other.isBox)
            {
                SegmentToBox(other.a, other.b, out q, out p);
                hit = (p - q).sqrMagnitude <= other.radius * other.radius;
            }
            else
            {
                p = center;
                q = other.center;
                hit = BoxBox(other);
            }
            if (!hit) return false;
            normal = p - q;
            if (normal.sqrMagnitude < 1e-10f) normal = d;
            normal = normal.sqrMagnitude < 1e-10f ? Vector3.up : normal.normalized;
            return true;
        }

        /// <summary>The point of this box nearest to p (p itself when inside).</summary>
        public Vector3 ClosestInBox(Vector3 p)
        {
            var d = p - center;
            var result = center;
            for (int i = 0; i < 3; i++)
            {
                result += axes[i] * Mathf.Clamp(Vector3.Dot(d, axes[i]), -half[i], half[i]);
            }
            return result;
        }

        /// <summary>
        /// Closest points of the segment s0-s1 (onSegment) and this box (inBox). The squared
        /// distance to a box is convex along the segment, so a ternary search finds its minimum
        /// to well under a millimetre.
        /// </summary>
        void SegmentToBox(Vector3 s0, Vector3 s1, out Vector3 onSegment, out Vector3 inBox)
        {
            float lo = 0f, hi = 1f;
            if ((s1 - s0).sqrMagnitude > 1e-12f)
            {
                for (int i = 0; i < 40; i++)
                {
                    float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
                    if (BoxDistance2(Vector3.Lerp(s0, s1, m1)) <= BoxDistance2(Vector3.Lerp(s0, s1, m2))) hi = m2;
                    else lo = m1;
                }
            }
            onSegment = s0 + (s1 - s0) * ((lo + hi) * 0.5f);
            inBox = ClosestInBox(onSegment);
        }

        float BoxDistance2(Vector3 p) { return (p - ClosestInBox(p)).sqrMagnitude; }

        /// <summary>Separating-axis test of two oriented boxes: the 3 + 3 face axes and their 9 cross products.</summary>
        bool BoxBox(PhysicsShape o)
        {
            var t = o.center - center;
            for (int i = 0; i < 15; i++)
            {
                Vector3 l = i < 3 ? axes[i] : i < 6 ? o.axes[i - 3] : Vector3.Cross(axes[(i - 6) / 3], o.axes[(i - 6) % 3]);
                if (l.sqrMagnitude < 1e-8f) continue;   // parallel edges: covered by the face axes
                float ra = 0f, rb = 0f;
                for (int k = 0; k < 3; k++)
                {
                    ra += half[k] * Mathf.Abs(Vector3.Dot(axes[k], l));
                    rb += o.half[k] * Mathf.Abs(Vector3.Dot(o.axes[k], l));
                }
                if (Mathf.Abs(Vector3.Dot(t, l)) > ra + rb + 1e-5f) return false;
            }
            return true;
        }

        /// <summary>Closest points p (on p0-p1) and q (on q0-q1) of two segments, either of which may be a point.</summary>
        static void SegmentSegment(Vector3 p0, Vector3 p1, Vector3 q0, Vector3 q1, out Vector3 p, out Vector3 q)
        {
            var d1 = p1 - p0;
            var d2 = q1 - q0;
            var r = p0 - q0;
            float a = Vector3.Dot(d1, d1), e = Vector3.Dot(d2, d2), f = Vector3.Dot(d2, r);
            float s, t;
            const float eps = 1e-12f;
            if (a <= eps && e <= eps)
            {
                s = t = 0f;
            }
            else if (a <= eps)
            {
                s = 0f;
                t = Mathf.Clamp01(f / e);
            }
            else
            {
                float c = Vector3.Dot(d1, r);
                if (e <= eps)
                {
                    t = 0f;
                    s = Mathf.Clamp01(-c / a);
                }
                else
                {
                    // Minimise |p0 + s d1 - q0 - t d2|^2: the unclamped s for the two infinite
                    // lines, then t for that s, re-clamping s when t leaves 0..1.
                    float bb = Vector3.Dot(d1, d2);
                    float denom = a * e - bb * bb;
                    s = denom > eps ? Mathf.Clamp01((bb * f - c * e) / denom) : 0f;
                    t = (bb * s + f) / e;
                    if (t < 0f)
                    {
                        t = 0f;
                        s = Mathf.Clamp01(-c / a);
                    }
                    else if (t > 1f)
                    {
                        t = 1f;
                        s = Mathf.Clamp01((bb - c) / a);
                    }
                }
            }
            p = p0 + d1 * s;
            q = q0 + d2 * t;
        }

        /// <summary>
        /// Distance along a ray (unit direction) to where it enters this box, or -1 when it misses
        /// or starts inside or on the box (within eps); faceNormal is the outward normal of the face entered.
        /// </summary>
        public float RayEnter(Vector3 origin, Vector3 dir, float eps, out Vector3 faceNormal)
        {
            faceNormal = Vector3.zero;
            var rel = origin - center;
            var o = new Vector3(Vector3.Dot(rel, axes[0]), Vector3.Dot(rel, axes[1]), Vector3.Dot(rel, axes[2]));
            var v = new Vector3(Vector3.Dot(dir, axes[0]), Vector3.Dot(dir, axes[1]), Vector3.Dot(dir, axes[2]));
            if (Mathf.Abs(o.x) <= half.x + eps && Mathf.Abs(o.y) <= half.y + eps && Mathf.Abs(o.z) <= half.z + eps) return -1f;
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(v[i]) < 1e-9f)
                {
                    if (Mathf.Abs(o[i]) > half[i]) return -1f;
                    continue;
                }
                float t1 = (-half[i] - o[i]) / v[i], t2 = (half[i] - o[i]) / v[i];
                float near = Mathf.Min(t1, t2), far = Mathf.Max(t1, t2);
                if (near > enter)
                {
                    enter = near;
                    faceNormal = v[i] > 0 ? -axes[i] : axes[i];
                }
                exit = Mathf.Min(exit, far);
            }
            if (enter > exit || exit < 0f || enter < 0f) return -1f;
            return enter;
        }
    }
}
