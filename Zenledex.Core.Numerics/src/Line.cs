using System;

namespace Zenledex.Core.Numerics {
    /// <summary>
    /// An infinite line through <see cref="Point"/> along the unit <see cref="Direction"/>.
    /// </summary>
    public struct Line {
        public Point Point { get; }
        public Vector Direction { get; }

        public Line(Point point, Vector direction) {
            Point = point;
            Direction = direction.Normalize();
        }

        /// <summary>The line through both points, directed from <paramref name="start"/> to <paramref name="end"/>.</summary>
        public Line(Point start, Point end) : this(start, end - start) { }

        /// <summary>The intersection point; null when the lines are parallel or do not meet within 1e-6.</summary>
        public Point? Intersect(ref Line other) => Intersection.LineLine(ref this, ref other);

        /// <summary>The parameter t with Point + t * Direction = <paramref name="p"/> (a distance, as Direction is unit); null when p is off the line.</summary>
        public double? PointParam(Point p) {
            if (DistanceToLine(p) > CoreMath.Epsilon) return null;
            return (p - Point).Dot(Direction);
        }

        public double DistanceToLine(Point p) => (p - Point).Cross(Direction).Length();
    }
}
