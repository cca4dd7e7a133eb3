using System;

namespace Zenledex.Core.Numerics {
    /// <summary>
    /// An infinite plane through <see cref="Point"/> with the unit <see cref="Normal"/>.
    /// </summary>
    public struct Plane {
        public Point Point { get; }
        public Vector Normal { get; }

        public Plane(Point point, Vector normal) {
            Point = point;
            Normal = normal.Normalize();
        }

        /// <summary>The plane through three points; the normal is (b - a) x (c - a).</summary>
        public Plane(Point a, Point b, Point c) : this(a, (b - a).Cross(c - a)) { }

        /// <summary>Distance along the normal: positive on the side the normal points to.</summary>
        public double DistanceToPlaneSigned(Point p) => (p - Point).Dot(Normal);

        public Point ProjectPointOntoPlane(Point p) => p - Normal * DistanceToPlaneSigned(p);

        public Vector ProjectVectorOntoPlane(Vector v) => v + Normal * -v.Dot(Normal);

        public bool IsPointOnPlane(Point p) => Math.Abs(DistanceToPlaneSigned(p)) <= CoreMath.Epsilon;

        /// <summary>The point where the line crosses the plane; null when the line is parallel to it.</summary>
        public Point? Intersect(Line line) {
            double denominator = Normal.Dot(line.Direction);
            if (Math.Abs(denominator) < CoreMath.Epsilon) return null;
            return line.Point + line.Direction * ((Point - line.Point).Dot(Normal) / denominator);
        }

        /// <summary>The point transformed as a point, the normal as a vector.</summary>
        public Plane Transform(ref Matrix m) => new Plane(Point.Transform(m), Normal.Transform(m));
    }
}
