/*
 * Works out how a solid beam body lies in space and which NC beam type it is, then measures its
 * cross-section. DetectOrientation picks length, width and depth axes from edge and cylinder
 * directions. CoordinateCorrection maps a copy of the body into that frame with its bounding box
 * starting at the origin. DetectBeamType counts probe-line crossings at several cuts along the
 * length and looks them up in ClassificationNumbers. Every measuring method reads that corrected
 * copy, so DetectedCoordinates and the copy must always be changed together.
 */
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.Common.Geometry.Edges;
using Zenledex.Core.Common.Geometry.Faces;
using Zenledex.Core.Numerics;
using Zenledex.NumericalControl.DSTV.BeamHandling;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.NumericalControl.ProfileDetection;
/// <summary>
/// Each instance holds the result for one body; the detecting constructor throws DetectionException
/// when no orientation or known type can be found.
/// </summary>
public class Detector
{
    /// <summary>
    /// Copy of Geometry in DetectedCoordinates, shifted so its bounding box starts at (0,0,0):
    /// local X is the length, Y the width, Z the depth. It is rebuilt by CoordinateCorrection after
    /// each change of DetectedCoordinates.
    /// </summary>
    private IBody coordinateCorrectedGeometry;

    public IBody? Geometry { get; private set; }
    public CoordinateSystem DetectedCoordinates { get; private set; }
    public NcBeamType DetectedBeamType { get; private set; }

    /// <summary>
    /// Position along local X of the first sample that produced the winning type; it stays 0 with
    /// the user-supplied constructor, and DetectFlangeAndWebWidth treats 0 as unset.
    /// </summary>
    double successfulDetectionLengthOffset;
    /// <summary>
    /// Only these types go through EnsureCorrectAssymetricalBeamOrientation; any other type keeps
    /// its frame.
    /// </summary>
    internal static HashSet<NcBeamType> AssymetricalTypes = [NcBeamType.C, NcBeamType.L, NcBeamType.T, NcBeamType.U];

    /// <summary>
    /// Takes the beam type and section dimensions, returns a string and gives a weight per metre
    /// through the out parameter.
    /// </summary>
    public delegate string SearchProfileSizeDelegate(NcBeamType ncType, double width, double height,
                                                                        double flangeThickness, double webThickness, double radius,
                                                                        out double weightPerMeter);
    /// <summary>
    /// Static, so one function is shared by every Detector instance.
    /// </summary>
    public static SearchProfileSizeDelegate InjectedProfileSizeSearchFunction { get; set; }

    /// <summary>
    /// The order matters: correction needs DetectedCoordinates, type detection needs the corrected
    /// copy and may turn the frame, and the asymmetry check needs the final type. With resolution 0
    /// or less no samples are taken and DetectBeamType fails on an empty list.
    /// </summary>
    public Detector(IBody? geometry, int resolution)
    {
        Geometry = geometry;
        DetectedCoordinates = DetectOrientation();
        coordinateCorrectedGeometry = CoordinateCorrection();
        DetectBeamType(resolution);
        EnsureCorrectAssymetricalBeamOrientation();
    }

    /// <summary>
    /// Skips all detection and uses the given frame and type as they are; only the corrected copy
    /// is built.
    /// </summary>
    public Detector(IBody? geometry, CoordinateSystem userProvidedCoordinateSystem, NcBeamType userProvidedType)
    {
        Geometry = geometry;
        DetectedCoordinates = userProvidedCoordinateSystem;
        DetectedBeamType = userProvidedType;
        coordinateCorrectedGeometry = CoordinateCorrection();
    }

    public CoordinateSystem DetectOrientation()
    {
        return DetectOrientation(Geometry);
    }

    /// <summary>
    /// The direction with the greatest total edge and cylinder length becomes the length axis;
    /// throws DetectionException when the body has no straight edges and no cylindrical faces.
    /// </summary>
    public static CoordinateSystem DetectOrientation(IBody geometry)
    {
        var lines = geometry.GetEdges().Where(edge => edge is ILine).Cast<ILine>().ToList();
        var cylinders = geometry.GetFaces().Where(face => face is ICylindricalFace).Cast<ICylindricalFace>().ToList();
        Dictionary<Vector, List<ILine>> dirDictionary = [];
        foreach (var line in lines)
        {
            // Parallel and antiparallel lines share a group: (1,0,0) and (-1,0,0) give |dot| = 1.
            // The first line seen in a group supplies its key.
            var dir = dirDictionary.Keys.FirstOrDefault(vec => 1 - Math.Abs(vec.Dot(line.Direction)) < 1e-06);
            // FirstOrDefault yields the zero vector when no key matches, which starts a new group.
            if (dir.EqualsRoughly(default))
            {
                dirDictionary[line.Direction] = [line];
            }
            else
            {
                dirDictionary[dir].Add(line);
            }
        }
        var dirLengthDict = dirDictionary
            .Select(pair => (pair.Key, pair.Value.Aggregate(0d, (acc, next) => acc + next.Length)))
            .ToDictionary(pair => pair.Key, pair => pair.Item2);
        foreach (var cylinder in cylinders)
        {
            // Cylinder axes are matched only against line directions, and their V parameter span
            // is added as a length.
            var dir = dirDictionary.Keys.FirstOrDefault(vec => 1 - Math.Abs(vec.Dot(cylinder.Axis)) < 1e-06);
            if (dir.EqualsRoughly(default))
            {
                dirLengthDict[cylinder.Axis] = cylinder.VMax - cylinder.VMin;
            }
            else
            {
                dirLengthDict[dir] += cylinder.VMax - cylinder.VMin;
            }
        }
        var orderedDirections = dirLengthDict.OrderByDescending(pair => pair.Value).Select(pair => pair.Key).ToList();
        if (orderedDirections.Count == 0)
        {
            throw new DetectionException("Could not detect orientation: No lines or cylinders found.");
        }
        var lengthVec = orderedDirections[0];
        var widthVec = Vector.Zero;
        // Width is the highest-ranked remaining direction perpendicular to the length within 1e-6.
        for (int i = 1; i < orderedDirections.Count; i++)
        {
            if (Math.Abs(orderedDirections[i].Dot(lengthVec)) < 1e-06)
            {
                widthVec = orderedDirections[i];
                break;
            }
        }
        // Without a perpendicular direction a width is built by a cross product: for length X,
        // UnitZ × X = Y; for length along Z, UnitY × Z = X is used because UnitZ × Z would be
        // zero.
        if (widthVec.Length() < 1e-06)
        {
            if (1 - Math.Abs(Vector.UnitZ.Dot(lengthVec)) < 1e-06)
            {
                widthVec = Vector.UnitY.Cross(lengthVec);
            }
            else
            {
                widthVec = Vector.UnitZ.Cross(lengthVec);
            }
        }
        // Completes a right-handed frame: X × Y = Z.
        var depthVec = lengthVec.Cross(widthVec);
        // Origin is the root point of the first plane face whose normal points against the length
        // axis (dot ≤ -1 + 1e-6); without one it is Point.Zero.
        var rootPoint = geometry.GetFaces()
                                .Where(face => face is IPlaneFace)
                                .Cast<IPlaneFace>()
                                .Where(face => -1 - face.Normal.Dot(lengthVec) > -1e-06)
                                .FirstOrDefault()?.RootPoint ?? Point.Zero;
        return new CoordinateSystem(lengthVec, widthVec, depthVec, rootPoint);
    }

    /// <summary>
    /// Builds nine numbers for one cut at lengthOffset: crossings of three vertical probes, then of
    /// three horizontal probes, then the larger diagonal count, then the counts of longitudinal
    /// plane faces and of cylinders along X.
    /// </summary>
    internal ClassificationNumbers GetClassificationNumbers(double lengthOffset)
    {
        var (minVertex, maxVertex) = coordinateCorrectedGeometry.GetBoundingBox();
        var (dimX, dimY, dimZ) = (Math.Abs(maxVertex.X - minVertex.X), Math.Abs(maxVertex.Y - minVertex.Y), Math.Abs(maxVertex.Z - minVertex.Z));
        // Offsets from 0 to the body length inclusive are accepted.
        if (lengthOffset > dimX)
        {
            throw new ArgumentOutOfRangeException(nameof(lengthOffset));
        }
        var widthLines = new (Point, Point)[3];
        var depthLines = new (Point, Point)[3];
        // The two diagonals start and end 1% of the width outside the section so their ends are
        // not on its faces.
        var line1 = (new Point(lengthOffset, -dimY / 100, 0), new Point(lengthOffset, dimY + dimY / 100, dimZ));
        var line2 = (new Point(lengthOffset, dimY + dimY / 100, 0), new Point(lengthOffset, -dimY / 100, dimZ));
        var (heightScaling, widthScaling) = (0d, 0d);
        // Probes sit at quarter, half and three-quarter height and width; for dimZ 200 the
        // horizontal ones are at Z 50, 100 and 150, each reaching half the width beyond both
        // sides.
        for (int i = 0; i < 3; i++)
        {
            heightScaling += dimZ / 4;
            widthScaling += dimY / 4;
            widthLines[i] = (new Point(lengthOffset, -dimY / 2, heightScaling), new Point(lengthOffset, dimY * 3 / 2, heightScaling));
            depthLines[i] = (new Point(lengthOffset, widthScaling, -dimZ / 2), new Point(lengthOffset, widthScaling, dimZ * 3 / 2));
        }
        var crossingsList = depthLines.Select(CountIntersections).Concat(widthLines.Select(CountIntersections)).ToList();
        var maxCrossings = Math.Max(CountIntersections(line1), CountIntersections(line2));
        crossingsList.Add(maxCrossings);
        // Plane faces whose normal has no X component run along the length.
        crossingsList.Add(coordinateCorrectedGeometry.GetFaces()
                                .Where(face => face is IPlaneFace planeFace && Math.Abs(planeFace.Normal.X) < 1e-06)
                                .Count());
        crossingsList.Add(coordinateCorrectedGeometry.GetFaces()
                                .Where(face => face is ICylindricalFace cylinder && 1 - Math.Abs(cylinder.Axis.Dot(Vector.UnitX)) < 1e-06)
                                .Count());
        return new ClassificationNumbers(crossingsList);
        // Adds up the intersection points of the probe with every face of the corrected copy.
        int CountIntersections((Point, Point) line) => coordinateCorrectedGeometry.GetFaces().Aggregate(0, (acc, next) => acc + next.IntersectLine(line.Item1, line.Item2).Count);
    }

    private void DetectBeamType(int resolution)
    {
        var (minVertex, maxVertex) = coordinateCorrectedGeometry.GetBoundingBox();
        // Cuts are spaced evenly, never at the ends: length 1000 with resolution 4 gives a step of
        // 200 and cuts at 200, 400, 600 and 800.
        var dimX = Math.Abs(maxVertex.Subtract(minVertex).X) / (resolution + 1);
        var testPairs = new List<(ClassificationNumbers, double)>();
        for (int i = 1; i <= resolution; i++)
        {
            testPairs.Add((GetClassificationNumbers(dimX * i), dimX * i));
        }
        List<(NcBeamType, int, double)> EvaluateNumbers(List<(ClassificationNumbers, double)> nums)
        {
            return nums.Select(numbers => ((ClassificationNumbers.BeamClassification.ContainsKey(numbers.Item1) ? ClassificationNumbers.BeamClassification[numbers.Item1] : NcBeamType.Custom), numbers.Item2))
                                .GroupBy(pair => pair.Item1)
                                .Select(group => (group.Key, group.Count(), group.First().Item2))
                                .OrderByDescending(triple => triple.Item2)
                                .ToList();
        }
        var classifications = EvaluateNumbers(testPairs);
        // Only the top group decides; if Custom has the most samples the rotated pass runs even
        // when some samples matched a type.
        if (classifications.First().Item1 != NcBeamType.Custom)
        {
            DetectedBeamType = classifications.First().Item1;
            successfulDetectionLengthOffset = classifications.First().Item3;
            return;
        }
        // Retries with the numbers turned by ClassificationNumbers.RotatedClassificationNumbers.
        classifications = EvaluateNumbers(testPairs.Select(nums => (ClassificationNumbers.RotatedClassificationNumbers(nums.Item1), nums.Item2)).ToList());
        if (classifications.First().Item1 != NcBeamType.Custom)
        {
            DetectedBeamType = classifications.First().Item1;
            successfulDetectionLengthOffset = classifications.First().Item3;
            var ogZ = DetectedCoordinates.ZAxis;
            var ogY = DetectedCoordinates.YAxis;
            // Quarter turn about the length axis: new Y is the old Z and new Z the negated old Y;
            // the copy is rebuilt so later measurements see the turned section.
            var (newZ, newY) = (ogY.Scale(-1), ogZ);
            DetectedCoordinates = new CoordinateSystem(DetectedCoordinates.XAxis, newY, newZ, DetectedCoordinates.Origin);
            coordinateCorrectedGeometry = CoordinateCorrection();
            return;
        }

        throw new DetectionException("Could not identify profile type");
    }

    /// <summary>
    /// Uses two thin probe boxes to find where material sits in the section and turns the frame so
    /// U and L sections face a set way; C and T frames are left as they are.
    /// </summary>
    private void EnsureCorrectAssymetricalBeamOrientation()
    {
        if (!AssymetricalTypes.Contains(DetectedBeamType))
        {
            return;
        }

        var (dimX, dimY, dimZ) = GetOuterBounds();

        // A rod the full length of the body with a 0.001 by 0.001 section.
        var planeCutter = Settings.GeometryProvider.CreateBox(dimX, 0.001, 0.001);

        var cutBottom = planeCutter.Copy();
        // Probe just under the top face (Z = dimZ - 0.002) at mid-width.
        cutBottom.ApplyTransform(Matrix.CreateTranslation(new Point(0, dimY / 2, dimZ - 0.002)));
        var cutTop = planeCutter.Copy();
        // Probe at the +Y side (Y = dimY - 0.001) at mid-height.
        cutTop.ApplyTransform(Matrix.CreateTranslation(new Point(0, dimY - 0.001, dimZ / 2)));

        // Each flag is true when the intersection with its probe is empty, meaning no material at
        // that spot.
        var intersectsAtTop = !coordinateCorrectedGeometry.PerformOperation(cutBottom, BodyOperationType.Intersection).Any();
        var intersectsAtBottom = !coordinateCorrectedGeometry.PerformOperation(cutTop, BodyOperationType.Intersection).Any();

        switch (DetectedBeamType)
        {
            case NcBeamType.U:
                // Material at the top middle: the same half turn as in the L case; the origin is
                // reset to Point.Zero here and in the L cases.
                if (!intersectsAtTop)
                {
                    var xAxis = DetectedCoordinates.XAxis;
                    var yAxis = DetectedCoordinates.YAxis.Scale(-1);
                    var zAxis = DetectedCoordinates.ZAxis.Scale(-1);
                    DetectedCoordinates = new CoordinateSystem(xAxis, yAxis, zAxis, Point.Zero);
                }
                break;

            case NcBeamType.L:
                if (!intersectsAtTop && !intersectsAtBottom)
                {
                    // Negating Y and Z turns the section a half turn about the length axis.
                    DetectedCoordinates = new CoordinateSystem(
                        DetectedCoordinates.XAxis, DetectedCoordinates.YAxis.Scale(-1), DetectedCoordinates.ZAxis.Scale(-1), Point.Zero);
                }
                else if (!intersectsAtBottom)
                {
                    // Material at the +Y side only: quarter turn with new Y = old Z and new Z =
                    // -old Y.
                    DetectedCoordinates = new CoordinateSystem(DetectedCoordinates.XAxis, DetectedCoordinates.ZAxis, DetectedCoordinates.YAxis.Scale(-1), Point.Zero);
                }
                else if (!intersectsAtTop)
                {
                    // Material at the top only: quarter turn the other way, new Y = -old Z and new
                    // Z = old Y. With no material at either probe the frame stays.
                    DetectedCoordinates = new CoordinateSystem(DetectedCoordinates.XAxis, DetectedCoordinates.ZAxis.Scale(-1), DetectedCoordinates.YAxis, Point.Zero);
                }
                break;

            default:
                break;
        }

        // Rebuilt for all four types, including C and T whose frame is unchanged.
        coordinateCorrectedGeometry = CoordinateCorrection();
    }


    /// <summary>
    /// Returns (flange, web): each is the distance between the first two crossings of a probe line
    /// through the section at the detection offset, or 0 when the type has no probe or fewer than
    /// two crossings are found.
    /// </summary>
    public (double, double) DetectFlangeAndWebWidth()
    {
        var webWidth = (double)0;
        var flangeWidth = (double)0;

        // Falls back to mid-length when no detection offset was recorded.
        if (successfulDetectionLengthOffset == 0)
        {
            successfulDetectionLengthOffset = GetOuterBounds().Item1 / 2;
        }

        var (minVertex, maxVertex) = coordinateCorrectedGeometry.GetBoundingBox();
        var difference = maxVertex.Subtract(minVertex);
        var (dimX, dimY, dimZ) = (Math.Abs(difference.X), Math.Abs(difference.Y), Math.Abs(difference.Z));

        var (flangeWidthPair1, flangeWidthPair2) = (Point.Zero, Point.Zero);
        switch (DetectedBeamType)
        {
            case NcBeamType.B:
                break;
            case NcBeamType.I:
            case NcBeamType.T:
                (flangeWidthPair1, flangeWidthPair2) = (
                    new Point(successfulDetectionLengthOffset, -dimY / 2, dimZ * 3 / 4),
                    new Point(successfulDetectionLengthOffset, dimY * 3 / 2, dimZ * 3 / 4));
                break;
            case NcBeamType.RO:
            case NcBeamType.U:
            case NcBeamType.L:
            case NcBeamType.C:
            case NcBeamType.M:
                (flangeWidthPair1, flangeWidthPair2) = (
                    new Point(successfulDetectionLengthOffset, -dimY / 2, dimZ / 2),
                    new Point(successfulDetectionLengthOffset, dimY * 3 / 2, dimZ / 2));
                break;
            default:
                break;
        }

        var (webWidthPair1, webWidthPair2) = (Point.Zero, Point.Zero);
        // Web probe runs along Z: at quarter width for T, at mid-width for the other listed types.
        switch (DetectedBeamType)
        {
            case NcBeamType.T:
                (webWidthPair1, webWidthPair2) = (
                    new Point(successfulDetectionLengthOffset, dimY / 4, -dimZ / 2),
                    new Point(successfulDetectionLengthOffset, dimY / 4, dimZ * 3 / 2));
                break;
            case NcBeamType.B:
            case NcBeamType.U:
            case NcBeamType.I:
            case NcBeamType.RO:
            case NcBeamType.L:
            case NcBeamType.C:
            case NcBeamType.M:
                (webWidthPair1, webWidthPair2) = (
                    new Point(successfulDetectionLengthOffset, dimY / 2, -dimZ / 2),
                    new Point(successfulDetectionLengthOffset, dimY / 2, dimZ * 3 / 2));
                break;
            default:
                break;
        }

        // A zero-length probe means both ends stayed Point.Zero, so that width is left at 0.
        if (flangeWidthPair1.DistanceTo(flangeWidthPair2) > 1e-06) // calculate width of flange
        {
            var points = GetIntersectionPoints((flangeWidthPair1, flangeWidthPair2));
            if (points.Count >= 2)
            {
                flangeWidth = points[0].DistanceTo(points[1]);
            }
        }
        if (webWidthPair1.DistanceTo(webWidthPair2) > 1e-06) // calculate width of web
        {

            var points = GetIntersectionPoints((webWidthPair1, webWidthPair2));
            if (points.Count >= 2)
            {
                webWidth = points[0].DistanceTo(points[1]);
            }
        }
        return (flangeWidth, webWidth);

        // Crossings are sorted by distance from the probe start, so the first two bound the first
        // solid stretch it enters. If intersecting throws, two equal points give a width of 0.
        List<Point> GetIntersectionPoints((Point, Point) line)
        {
            try
            {
                return [.. coordinateCorrectedGeometry.GetFaces().SelectMany(face => face.IntersectLine(line.Item1, line.Item2)).OrderBy(point => point.DistanceTo(line.Item1))];
            }
            catch (Exception)
            {
                return [Point.Zero, Point.Zero];
            }
        }
    }

    /// <summary>
    /// Because the corrected copy starts at the origin, these are its length, width and depth.
    /// </summary>
    public (double, double, double) GetOuterBounds()
    {
        var (minVertex, maxVertex) = coordinateCorrectedGeometry.GetBoundingBox();
        var outerBounds = maxVertex.Subtract(minVertex);
        var (x, y, z) = (Math.Abs(outerBounds.X), Math.Abs(outerBounds.Y), Math.Abs(outerBounds.Z));
        return (x, y, z);
    }

    /// <summary>
    /// Radius of the cylinder along X whose axis lies nearest the section centre, or 0 when there
    /// is none.
    /// </summary>
    public double GetRadius()
    {
        var cylinders = coordinateCorrectedGeometry.GetFaces()
                            .Where(face => face is ICylindricalFace)
                            .Cast<ICylindricalFace>()
                            .Where(cylinder => 1 - Math.Abs(cylinder.Axis.Dot(Vector.UnitX)) < 1e-06)
                            .OrderBy(cylinder =>
                            {
                                var (x, y, z) = GetOuterBounds();
                                var mid = new Point(0, y / 2, z / 2);
                                var origin = new Point(0, cylinder.Origin.Y, cylinder.Origin.Z);
                                return origin.DistanceTo(mid);
                            })
                            .ToList();
        if (cylinders.Count == 0)
        {
            return 0;
        }
        return cylinders[0].Radius;
    }

    /// <summary>
    /// Returns ((XY, XZ) at the start, (XY, XZ) at the end) in radians, measuring how far each end
    /// face normal tilts from the length axis; all zero with fewer than two usable faces.
    /// </summary>
    public ((double, double), (double, double)) GetMiterAngles()
    {
        // The filter keeps only faces with a nonzero X normal component, so both projections below
        // always have nonzero length.
        var planes = coordinateCorrectedGeometry.GetFaces()
                            .Where(face => face is IPlaneFace planeFace && Math.Abs(planeFace.Normal.Dot(Vector.UnitX)) > 1e-06)
                            .Cast<IPlaneFace>()
                            .Select(planeFace => (GetCentroid(planeFace), planeFace))
                            .Where(pair => pair.Item1 != null)
                            .ToList();
        (Vector, Vector) GetProjections(Vector vector)
        {
            var (xy, xz) = (new Vector(vector.X, vector.Y, 0).Normalize(), new Vector(vector.X, 0, vector.Z).Normalize());
            return (xy, xz);
        }
        if (planes.Count >= 2)
        {

            // Start and end faces are the ones with the smallest and largest centroid X.
            var planePair1 = planes.OrderBy(pair => pair.Item1!.Value.X).First().Item2;
            var planePair2 = planes.OrderByDescending(pair => pair.Item1!.Value.X).First().Item2;

            (Vector xyAxis, Vector xzAxis) = (Vector.Zero, Vector.Zero);
            var (xyAngle1, xzAngle1, xyAngle2, xzAngle2) = (0d, 0d, 0d, 0d);

            // Only a start face facing backward counts. Normal (-cos 30°, sin 30°, 0) gives XY
            // angle 30° in radians, negated to -30° because Y > 0, and XZ angle 0.
            if (planePair1.Normal.X <= 0)
            {
                (xyAxis, xzAxis) = GetProjections(planePair1.Normal);
                (xyAngle1, xzAngle1) = (Math.Acos(xyAxis.Dot(Vector.UnitX.Scale(-1))), Math.Acos(xzAxis.Dot(Vector.UnitX.Scale(-1))));
                if (xyAxis.Y > 0)
                {
                    xyAngle1 *= -1;
                }
                if (xzAxis.Z > 0)
                {
                    xzAngle1 *= -1;
                }
            }
            // Only an end face facing forward counts; normal (cos 30°, sin 30°, 0) gives XY +30°
            // and XZ 0.
            if (planePair2.Normal.X >= 0)
            {
                (xyAxis, xzAxis) = GetProjections(planePair2.Normal);
                (xyAngle2, xzAngle2) = (Math.Acos(xyAxis.Dot(Vector.UnitX)), Math.Acos(xzAxis.Dot(Vector.UnitX)));
                if (xyAxis.Y < 0)
                {
                    xyAngle2 *= -1;
                }
                if (xzAxis.Z < 0)
                {
                    xzAngle2 *= -1;
                }
            }
            return ((xyAngle1, xzAngle1), (xyAngle2, xzAngle2));

        }
        return ((0, 0), (0, 0));
    }

    private IBody CoordinateCorrection()
    {
        // correct the coordinates so that the bounding box starts at (0,0,0)
        var correctedGeometry = Geometry.Copy();
        // The inverse matrix maps world coordinates into the detected frame.
        correctedGeometry.ApplyTransform(DetectedCoordinates.ToMatrix().Invert());
        var (minVertex, maxVertex) = correctedGeometry.GetBoundingBox();
        var (minVertexCoordinates, maxVertexCoordinates) = (minVertex.ToArray(), maxVertex.ToArray());
        var translationValues = new double[3];
        for (int i = 0; i < 3; i++)
        {
            // Shifts by the lower bound on each axis: a box from (-5, 2, -1) to (995, 102, 49)
            // moves by (5, -2, 1) to (0,0,0)-(1000,100,50).
            translationValues[i] = minVertexCoordinates[i] < maxVertexCoordinates[i] ? -minVertexCoordinates[i] : -maxVertexCoordinates[i];
        }
        var translationMatrix = Matrix.CreateTranslation(translationValues[0], translationValues[1], translationValues[2]);
        correctedGeometry.ApplyTransform(translationMatrix);
        return correctedGeometry;
    }

    /// <summary>
    /// Mean of the outer contour's vertices, or the centre of its first arc or ellipse edge when it
    /// has no vertices, or null; First throws when the face has no outer contour.
    /// </summary>
    private Point? GetCentroid(IPlaneFace plane)
    {
        var contour = plane.GetContours().First(contour => contour.IsOuter);
        var vertices = contour.GetVertices().Select(vertex => vertex.Point);
        var count = vertices.Count();
        if (count == 0)
        {
            foreach (var edge in contour.GetEdges())
            {
                switch (edge)
                {
                    case IArc arc:
                        return arc.Center;
                    case IEllipse ellipse:
                        return ellipse.Center;
                    default:
                        break;
                }
            }
            return null;
        }
        // Four vertices (0,0,0), (0,10,0), (0,10,20), (0,0,20) sum to (0,20,40), scaled by 1/4 to
        // (0,5,10).
        var vectorRepr = vertices.Select(point => point.ToVector()).Aggregate((acc, next) => acc.Add(next));
        vectorRepr = vectorRepr.Scale(1.0 / count);
        return vectorRepr.ToPoint();
    }
}
