using System;
using Zenledex.Core.Numerics;

namespace Zenledex.Alu
{
    /// <summary>
    /// Represents a road/axis of an Aluflex beam.
    /// </summary>
    public abstract class Axis
    {
        /// <summary>
        /// Shared tolerance for both point overlap and end-point matching, in the units of the
        /// beam's coordinates.
        /// </summary>
        private const double LengthComparisonTolerance = 1e-06;

        /// <summary>
        /// Gets the axis' index within the beam.
        /// </summary>
        /// <returns></returns>
        public abstract string GetIndex();

        /// <summary>
        /// Gets the T-intersection (if any) with the given cross axes
        /// that happens only <i>once</i>, i.e. calculates the line
        /// intersection of each axis and returns if the intersection
        /// is unique.
        /// </summary>
        /// <param name="crossAxis">Insertions of this axis are regarded
        /// for the T-Intersection calculation.</param>
        /// <returns>Null if there was no intersection, otherwise the intersection
        /// information.</returns>
        public abstract ITIntersection TIntersectionWith(Slot crossAxis);

        /// <summary>
        /// Gets the T-intersection (if any) with the given cross axes
        /// that happens only <i>once</i>, i.e. calculates the line
        /// intersection of each axis and returns if the intersection
        /// is unique.
        /// </summary>
        /// <param name="crossAxis"></param>
        /// <returns>Null if there was no intersection, otherwise the intersection
        /// information.</returns>
        public abstract ITIntersection TIntersectionWith(Channel crossAxis);

        /// <summary>
        /// Gets the beam this axis belongs to.
        /// </summary>
        public AluBeam Beam { get; }

        /// <summary>
        /// Gets the start point of the axis, based on the beam's coordinate system.
        /// </summary>
        public Point StartPoint { get; }

        /// <summary>
        /// Gets the end point of the axis, based on the beam's coordinate system.
        /// </summary>
        public Point EndPoint { get; }

        /// <summary>
        /// Create a new instance.
        /// </summary>
        /// <param name="beam"></param>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        protected Axis(AluBeam beam, Point startPoint, Point endPoint)
        {
            Beam = beam ?? throw new ArgumentNullException(nameof(beam));
            StartPoint = startPoint;
            EndPoint = endPoint;

            // Start and end points closer together than the tolerance would give an axis with no
            // direction, so construction is refused.
            if (endPoint.Subtract(startPoint).Length() < LengthComparisonTolerance)
            {
                throw new ArgumentException(InternalStrings.PointsOverlap);
            }
        }

        /// <summary>
        /// Create a new instance based on Aluflex's parameters. The axis
        /// location is offset from the beam's origin along its X and Y axes;
        /// a line through it along the beam's Z axis is intersected with
        /// the beam's front and back planes to get the start and end points.
        /// </summary>
        protected Axis(AluBeam beam, AluAxisData axisParams)
        {
            Beam = beam ?? throw new ArgumentNullException(nameof(beam));
            if (axisParams == null) {
                throw new ArgumentNullException(nameof(axisParams));
            }

            var position = beam.GetPosition();

            var origin = position.Coords.Origin;
            // Location.Item1 shifts along the beam X axis and Item2 along Y; for example (10, 20)
            // gives origin + 10·X + 20·Y.
            origin = origin.Translate(position.Coords.XAxis,
                axisParams.Location.Item1);
            var location = origin.Translate(position.Coords.YAxis,
                axisParams.Location.Item2);

            // The line runs parallel to the beam Z axis, so it crosses the front and back planes
            // once each unless they are parallel to Z.
            var locationLine = new Line(location, position.Coords.ZAxis);

            var beamFrontPlane = beam.GetFrontPlane();
            // Value on the intersection result assumes the line meets the plane; if there is no
            // intersection, this throws.
            var axisStart = Intersection.LinePlane(ref locationLine,
                ref beamFrontPlane).Value;

            var beamBackPlane = beam.GetBackPlane();
            var axisEnd = Intersection.LinePlane(ref locationLine,
                ref beamBackPlane).Value;

            // This constructor does not perform the overlap check that the point-based constructor
            // does.
            StartPoint = axisStart;
            EndPoint = axisEnd;
        }

        /// <summary>
        /// Return true if the given intersection lies on the start or end
        /// point of the given axis.
        /// </summary>
        /// <param name="intersection"></param>
        /// <param name="axis"></param>
        /// <returns></returns>
        protected bool IntersectionAtEnd(Point intersection, Axis axis)
        {
            // Each end is compared on its own against the tolerance, so a point within it of
            // either end counts.
            return (axis.StartPoint.DistanceTo(intersection)
                        < LengthComparisonTolerance)
                    || (axis.EndPoint.DistanceTo(intersection)
                    < LengthComparisonTolerance);
        }

        /// <summary>
        /// Retrieves an infinite line corresponding to the geometry defined by
        /// this instance.
        /// </summary>
        /// <returns></returns>
        public Line GetLine()
        {
            // The line is built from the two points, so its direction runs from start to end.
            return new Line(StartPoint, EndPoint);
        }
    }
}
