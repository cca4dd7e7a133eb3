/*
 * Derives a beam's placement frame from a construction line and a set of offsets. End points come
 * from the line, swapped when FlipStartToEnd is set, and shifted sideways by the X and Y parts of
 * the start and end offsets. Axes are then built with Z along the beam and turned about Z by
 * AxisRotation plus an optional alignment to a face normal. Last, the origin is moved by a
 * parallel offset scaled from the profile's width and height. The Coordinates triple supplies the
 * reference directions used to build the axes.
 */
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Part.Beams.Specific;
using Zenledex.Part.Geometry;
using Zenledex.Types.Beams;
using System;
using Point = Zenledex.Core.Numerics.Point;

namespace Zenledex.Part.Beams.Allarel
{
    public class BeamOffsets
    {
        public ParallelOffset ParallelOffset { get; set; }
        /// <summary>
        /// Only X and Y are used here, across the beam in its local axes; the Z component is read
        /// by BeamPart as a length extension.
        /// </summary>
        public Vector StartOffset { get; set; }
        public Vector EndOffset { get; set; }
        /// <summary>
        /// Added to the up-alignment angle from UpOrientation; the sum is applied as one rotation
        /// about the beam axis.
        /// </summary>
        public double AxisRotation { get; set; }
        public bool FlipStartToEnd { get; set; }
        /// <summary>
        /// When null, no up-alignment angle is added.
        /// </summary>
        public Face UpOrientation { get; set; }

        /// <summary>
        /// The axes are built from the side-shifted end points. The parallel offset is mapped
        /// through those rotated axes before it is added to the origin, so it follows AxisRotation
        /// and the up alignment.
        /// </summary>
        public CoordinateSystem GetBeamCoordinateSystem(IConstructionLine line, IBaseBeamDimensions dimensions)
        {
            var (start, end) = GetXYOffsetEndPoints(line);

            var originalAxes = RotatedAxes(start, end);
            var parallelOffsetVector = ConvertParallelOffset(ParallelOffset, dimensions)
                .Transform(originalAxes.ToMatrix());

            return new CoordinateSystem(
                originalAxes.XAxis,
                originalAxes.YAxis,
                originalAxes.ZAxis,
                originalAxes.Origin + parallelOffsetVector);
        }

        /// <summary>
        /// Unlike the line overload, the given points are used as they are, with no flip and no
        /// start or end side offsets.
        /// </summary>
        public CoordinateSystem GetBeamCoordinateSystem(Point startPoint, Point endPoint, IBaseBeamDimensions dimensions)
        {
            var originalAxes = RotatedAxes(startPoint, endPoint);
            var parallelOffsetVector = ConvertParallelOffset(ParallelOffset, dimensions)
                .Transform(originalAxes.ToMatrix());

            return new CoordinateSystem(
                originalAxes.XAxis,
                originalAxes.YAxis,
                originalAxes.ZAxis,
                originalAxes.Origin + parallelOffsetVector);
        }

        /// <summary>
        /// The first sign is +1 for top and -1 for bottom, the second -1 for left and +1 for right;
        /// any other value gives (0, 0). Each sign is scaled by half the profile size, e.g. TopLeft
        /// with WidthInX 100 and HeightInY 40 gives (50, -20, 0).
        /// </summary>
        public static Vector ConvertParallelOffset(ParallelOffset parallelOffset, IBaseBeamDimensions dims)
        {
            return parallelOffset switch
            {
                Types.Beams.ParallelOffset.TopLeft => (1, -1),
                Types.Beams.ParallelOffset.Left => (0, -1),
                Types.Beams.ParallelOffset.BottomLeft => (-1, -1),
                Types.Beams.ParallelOffset.Top => (1, +0),
                Types.Beams.ParallelOffset.Bottom => (-1, 0),
                Types.Beams.ParallelOffset.TopRight => (1, 1),
                Types.Beams.ParallelOffset.Right => (0, 1),
                Types.Beams.ParallelOffset.BottomRight => (-1, 1),
                _ => (0, 0)
            } switch
            {
                (var x, var y) => new((double)x * dims.WidthInX * 0.5, (double)y * dims.HeightInY * 0.5, 0.0)
            };
        }

        public (Point, Point) GetXYOffsetEndPoints(IConstructionLine line)
        {
            // Axes are computed from the unshifted points, so both side offsets are expressed in
            // the same frame before either point moves.
            var (start, end) = GetPoints(line);
            var ccs = CalculateAxes(start, end);
            var matrix = ccs.ToMatrix();
            var startOffset = new Vector(StartOffset.X, StartOffset.Y, 0);
            var endOffset = new Vector(EndOffset.X, EndOffset.Y, 0);

            start += startOffset.Transform(matrix);
            end += endOffset.Transform(matrix);

            return (start, end);
        }

        public CoordinateSystem RotatedAxes(Point startPoint, Point endPoint)
        {
            var originalAxes = CalculateAxes(startPoint, endPoint);

            // A null UpOrientation gives a null normal, and OptionalUpRotation then returns 0.
            var angleToUp = OptionalUpRotation(originalAxes, UpOrientation?.GetPlane(true).Normal);
            var axisRotation = AxisRotation + angleToUp;

            // A near-zero total rotation returns the unrotated axes unchanged.
            if (axisRotation.EqualsRoughly(0))
                return originalAxes;

            return RotateCoordinateSystem(originalAxes, axisRotation);
        }

        private static CoordinateSystem RotateCoordinateSystem(CoordinateSystem original, double axisRotation)
        {
            var rotationMatrix = Matrix.CreateFromAxisAngle(original.ZAxis, axisRotation);
            var rotatedCordsys = original.Transform(rotationMatrix);
            // The origin is taken from the original system, so only the axes turn about the beam.
            return new CoordinateSystem(rotatedCordsys.XAxis, rotatedCordsys.YAxis, rotatedCordsys.ZAxis, original.Origin);
        }

        public static double OptionalUpRotation(CoordinateSystem original, Vector? faceNormal)
        {
            if (faceNormal is null) { return 0; }

            var originalPlane = new Plane(original.Origin, original.ZAxis);  // z axis is the normal of the plane

            // Only the part of the face normal perpendicular to the beam can steer the rotation; a
            // normal parallel to the beam projects to zero and yields no rotation.
            var projectedUp = originalPlane.ProjectVectorOntoPlane(faceNormal.Value);

            if (projectedUp.EqualsRoughly(Vector.Zero))
                return 0;

            var angleToUp = Vector.AngleBetween(original.YAxis, projectedUp);
            // AngleBetween carries no sign, so the X component decides the direction: when the
            // projected up leans toward +X, the angle is negated.
            var dotVal = original.XAxis.Dot(projectedUp);
            if (dotVal > 0)
            {
                angleToUp = -angleToUp;
            }

            return angleToUp;
        }

        private CoordinateSystem CalculateAxes(Point startPoint, Point endPoint)
        {
            var dirpoint = (endPoint - startPoint).Normalize();

            var (_, baseZ, _) = Coordinates;
            var cordX = baseZ.Cross(dirpoint);
            // X is the reference top direction crossed with the beam direction. When the beam runs
            // almost parallel to that direction, the cross product vanishes and the reference
            // right direction is used instead.
            var cordX2 = cordX.Length() < 0.000001 ? Coordinates.Item1 : cordX.Normalize();

            // Y completes the frame from Z and X, and the origin is the start point.
            var cordY = dirpoint.Cross(cordX2);

            return new CoordinateSystem(cordX2, cordY, dirpoint, startPoint);
        }

        private (Point, Point) GetPoints(IConstructionLine line)
        {
            return FlipStartToEnd
                ? (line.End, line.Start)
                : (line.Start, line.End);
        }

        /// <summary>
        /// In CalculateAxes the second item is the reference for X and Item1 is the fallback X
        /// axis; the default comes from PartSettings.
        /// </summary>
        public (Vector rightDir, Vector topDir, Vector frontDir) Coordinates { get; set; } = PartSettings.Coordinates;
    }
}
