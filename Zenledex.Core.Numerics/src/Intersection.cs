using System;

namespace Zenledex.Core.Numerics {
    /// <summary>
    /// Intersections of lines, planes and segments; null when the objects do not meet in one point (or line).
    /// </summary>
    public static class Intersection {
        public static Point? LineLine(ref Line a, ref Line b) {
            if (!ClosestParams(a.Point, a.Direction, b.Point, b.Direction, out double s, out double t)) return null;
            Point pa = a.Point + a.Direction * s;
            return pa.DistanceTo(b.Point + b.Direction * t) <= CoreMath.Epsilon ? pa : (Point?)null;
        }

        public static Point? LinePlane(ref Line line, ref Plane plane) => plane.Intersect(line);

        /// <summary>The line common to both planes, directed along a.Normal x b.Normal; null when parallel.</summary>
        public static Line? PlanePlane(ref Plane a, ref Plane b) {
            Vector direction = a.Normal.Cross(b.Normal);
            if (direction.Length() < CoreMath.Epsilon) return null;
            double k = a.Normal.Dot(b.Normal), ha = a.Normal.Dot(a.Point.ToVector()), hb = b.Normal.Dot(b.Point.ToVector());
            double det = 1 - k * k;
            Vector p = a.Normal * ((ha - hb * k) / det) + b.Normal * ((hb - ha * k) / det);
            return new Line(p.ToPoint(), direction);
        }

        /// <summary>The crossing point of segments a1-a2 and b1-b2 (ends included); null when parallel or not crossing.</summary>
        public static Point? SegmentSegment(Point a1, Point a2, Point b1, Point b2) {
            Vector da = a2 - a1, db = b2 - b1;
            if (!ClosestParams(a1, da, b1, db, out double s, out double t)) return null;
            double slackA = CoreMath.Epsilon / da.Length(), slackB = CoreMath.Epsilon / db.Length();
            if (s < -slackA || s > 1 + slackA || t < -slackB || t > 1 + slackB) return null;
            Point pa = a1 + da * s;
            return pa.DistanceTo(b1 + db * t) <= CoreMath.Epsilon ? pa : (Point?)null;
        }

        /// <summary>Parameters of the closest points of p + s*u and q + t*v; false when the directions are parallel.</summary>
        private static bool ClosestParams(Point p, Vector u, Point q, Vector v, out double s, out double t) {
            Vector w = p - q;
            double a = u.Dot(u), b = u.Dot(v), c = v.Dot(v), d = u.Dot(w), e = v.Dot(w);
            double denominator = a * c - b * b;
            s = t = 0;
            if (denominator <= CoreMath.Epsilon * CoreMath.Epsilon * a * c) return false;
            s = (b * e - c * d) / denominator;
            t = (a * e - b * d) / denominator;
            return true;
        }
    }
}
