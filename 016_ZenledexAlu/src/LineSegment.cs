using System;
using Zenledex.Core.Numerics;

namespace Zenledex.Alu
{
    /// <summary>
    /// A line segment represented by two points
    /// </summary>
    internal class LineSegment
    {
        /// <summary>
        /// Gets the start point
        /// </summary>
        internal Point Start { get; }

        /// <summary>
        /// Gets the end point
        /// </summary>
        internal Point End { get; }

        /// <summary>
        /// Start and end must be at least 1e-6 apart, so every segment has a usable direction.
        /// </summary>
        internal LineSegment(Point start, Point end)
        {
            this.Start = start;
            this.End = end;
            if (end.Subtract(start).Length() < 1e-6)
            {
                throw new ArgumentException("The points overlap.");
            }
        }

        /// <summary>
        /// Intersects the line segment with another line
        /// </summary>
        /// <param name="line">the line</param>
        /// <returns>the intersection point or null if they do not intersect</returns>
        internal Point? Intersect(Line line)
        {
            Line line2 = new Line(this.Start, this.End);
            // The segment is first intersected as an infinite line, and the result is then clipped
            // to the segment.
            Point? sp = Intersection.LineLine(ref line2, ref line);
            if (!sp.HasValue)
                return null;
            Vector sv = sp.Value.Subtract(this.Start);
            double sd = sv.Length();
            // A hit within 1e-6 of the start is accepted before the direction test, since a
            // near-zero vector has no reliable sign.
            if (Math.Abs(sd) < 1e-6)
                return sp;
            // A negative dot product puts the hit behind the start point.
            if (!(line2.Direction.Dot(sv) >= 0.0))
                return null;
            double lineLength = this.End.Subtract(this.Start).Length();
            // The 1e-6 tolerance keeps a hit that lies on the end point.
            if (sd > lineLength + 1e-6)
                return null;
            return sp;
        }

        /// <summary>
        /// The constructor runs again here, so a matrix that collapses both points together throws
        /// ArgumentException.
        /// </summary>
        internal LineSegment Transform(Matrix matrix)
        {
            return new LineSegment(Start.Transform(matrix), End.Transform(matrix));
        }

        /// <summary>
        /// Projects the line segment onto a plane
        /// </summary>
        internal LineSegment? Project(Plane plane)
        {
            // When the segment is perpendicular to the plane, both projected points coincide, so
            // null is returned instead of throwing.
            Point start2D = plane.ProjectPointOntoPlane(this.Start);
            Point end2D = plane.ProjectPointOntoPlane(this.End);
            if (end2D.Subtract(start2D).Length() < 1e-6)
                return null;
            return new LineSegment(start2D, end2D);
        }
    }
}
