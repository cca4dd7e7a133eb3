/*
 * Turns one planar face of a beam or plate solid into DSTV-style numerical-control data: contour
 * point lists for the outer boundary and for inner cut-outs, plus hole descriptors for holes that
 * match known bore shapes. GetDescriptors is the entry point. It sends the outer contour through
 * CalculateOuterContour, which trims line corners against their neighbours, clips them to the beam
 * ends and attaches weld-preparation bevels found by walking across adjacent faces. Inner contours
 * are first checked by IsBoreHole; matches go to ConvertBoreHole, and the rest are converted point
 * by point in ConvertContour. Every method reads the face, view direction, plate thickness and
 * beam length fixed at construction, and geometric comparisons use a 1E-6 tolerance throughout.
 */
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.Common.Geometry.Edges;
using Zenledex.Core.Common.Geometry.Faces;
using Zenledex.Core.Numerics;
using Zenledex.NumericalControl.DSTV;
using Zenledex.NumericalControl.DSTV.Document;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.NumericalControl.DSTV.GeometryDetection
{
    /// <summary>
    /// Holds one face and its output settings; each instance is read-only after construction, so
    /// GetDescriptors can be called repeatedly and always reads the same face.
    /// </summary>
    internal class FaceAnalyzer
    {
        internal IPlaneFace PlanarFace { get; }
        /// <summary>
        /// Read from the face on every access; many tests compare other normals against it with dot
        /// products, so it is treated as a unit vector.
        /// </summary>
        internal Vector FaceNormal => PlanarFace.Normal;
        internal ViewDirection ViewDirection { get; }
        /// <summary>
        /// Used as the offset from the face to the opposite plate side in CreateWeldPreparationData
        /// and as the reference for bevel distances.
        /// </summary>
        internal double PlateThickness { get; }
        /// <summary>
        /// Upper X limit of the beam; line corners whose intersection falls outside 0..BeamLength
        /// are clipped to the end planes X = 0 or X = BeamLength.
        /// </summary>
        internal double BeamLength { get; }
        /// <summary>
        /// When true, GetWeldPreparationData also searches the inner contours of neighbouring faces
        /// for the parallel edge to continue its walk.
        /// </summary>
        internal bool ConsiderInnerContours { get; }

        internal FaceAnalyzer(IPlaneFace planarFace, ViewDirection viewDirection, double plateThickness, double beamLength, bool considerInnerContours = false)
        {
            PlanarFace = planarFace;
            ViewDirection = viewDirection;
            PlateThickness = plateThickness;
            BeamLength = beamLength;
            ConsiderInnerContours = considerInnerContours;
        }

        /// <summary>
        /// Returns the outer contour first, followed by every inner contour that is not a
        /// recognised bore hole. Recognised holes give one descriptor, or two for a counter sink,
        /// whose inner clearance hole follows its counter sink descriptor.
        /// </summary>
        internal (List<NcContour> Contours, List<NcHoleDescriptor> HoleDescriptors) GetDescriptors()
        {
            List<NcContour> contours = new List<NcContour>();
            List<NcHoleDescriptor> boreHoleDescriptors = new List<NcHoleDescriptor>();

            // Materialised because the contour sequence is scanned twice, once for the outer
            // contour and once for the inner ones.
            List<IContour> allContours = PlanarFace.GetContours().ToList();

            IContour outerContour = allContours.FirstOrDefault(contour => contour.IsOuter);

            // Whether point order is reversed depends only on the view direction, through the
            // Settings table. The same flag is used for the inner contours converted below.
            contours.Add(CalculateOuterContour(outerContour, Settings.InvertContour[ViewDirection]));

            List<IContour> innerContours = allContours.Where(contour => !contour.IsOuter).ToList();
            foreach (IContour innerContour in innerContours)
            {
                if (IsBoreHole(innerContour, out BoreHoleType holeType))
                {
                    // A null result (BoreHoleType.None, or a long hole without a usable tangent
                    // line) drops the contour entirely; it is neither added as a descriptor nor
                    // converted as a contour.
                    var descriptor = ConvertBoreHole(innerContour, holeType, out var innerBoreDescriptor);
                    if (descriptor != null)
                    {
                        boreHoleDescriptors.Add(descriptor);
                        if (innerBoreDescriptor != null)
                            boreHoleDescriptors.Add(innerBoreDescriptor);
                    }
                }
                else
                {
                    contours.Add(ConvertContour(innerContour, Settings.InvertContour[ViewDirection]));
                }
            }

            return (contours, boreHoleDescriptors);
        }

        /// <summary>
        /// Emits one or more entries per co-edge in traversal order and skips any entry within 1E-6
        /// of the previous one. Line corners depend on the preceding line, which is not yet known
        /// for the first edge, so one extra pass is made to redo it.
        /// </summary>
        private NcContour CalculateOuterContour(IContour contour, bool reverseContour)
        {
            var contourType = contour.IsOuter ? ContourType.Outer : ContourType.Inner;
            var ncContour = new NcContour(ViewDirection, contourType);
            // Reversing the list flips the traversal direction; GetCurveData receives the same
            // flag so parameters and tangents follow the new order.
            var coEdges = contour.GetCoEdges().ToList();

            if (reverseContour)
                coEdges.Reverse();

            // Holds the co-edge chosen for the most recent line. It is cleared after arcs and
            // other curves, so corner intersection in GetLineEntry only happens between two
            // consecutive lines.
            ICoEdge predecessorLine = null;
            // Runs Count + 1 times. With 4 co-edges, i = 4 maps back to index 0 with predecessor
            // index 3, so edge 0 is visited again once predecessorLine holds the last line.
            for (int i = 0; i < coEdges.Count + 1; i++)
            {
                int index = i % coEdges.Count;
                int predecessorIndex = (i - 1 + coEdges.Count) % coEdges.Count;
                int successorIndex = (i + 1) % coEdges.Count;

                ICoEdge coEdge = coEdges[index];
                IEdge edge = coEdge.GetEdge();

                if (edge is IArc arc)
                {
                    // Only the end tangent of the previous edge and the start tangent of the next
                    // edge are needed, to decide in GetArcEntries whether the arc joins its
                    // neighbours tangentially.
                    var (_, _, _, predecessorTangent) = GetCurveData(coEdges[predecessorIndex], reverseContour);
                    var (_, _, successorTangent, _) = GetCurveData(coEdges[successorIndex], reverseContour);

                    List<ContourEntry> arcEntries = GetArcEntries(coEdge, predecessorTangent, successorTangent, reverseContour);
                    // On the extra pass only the first entry is added; it is the recomputed start
                    // of edge 0 and is moved to the front after the loop.
                    if (i == coEdges.Count)
                    {
                        if (!ncContour.ContourEntries.Any() || ncContour.ContourEntries.Last().DistanceTo(arcEntries[0]) > 1E-6)
                            ncContour.ContourEntries.Add(arcEntries[0]);
                    }
                    else
                    {
                        foreach (var entry in arcEntries)
                        {
                            if (!ncContour.ContourEntries.Any() || ncContour.ContourEntries.Last().DistanceTo(entry) > 1E-6)
                                ncContour.ContourEntries.Add(entry);
                        }
                    }

                    predecessorLine = null;
                }
                else if (edge is ILine)
                {
                    var entries = GetLineEntry(coEdge, predecessorLine, coEdge.EndPoint.Subtract(coEdge.StartPoint).Normalize(), out var relevantCoEdge, reverseContour);

                    if (i == coEdges.Count)
                    {
                        var entry = entries.First();
                        if (!ncContour.ContourEntries.Any() || ncContour.ContourEntries.Last().DistanceTo(entry) > 1E-6)
                            ncContour.ContourEntries.Add(entry);
                    }
                    else
                    {
                        foreach (var entry in entries)
                        {
                            if (!ncContour.ContourEntries.Any() || ncContour.ContourEntries.Last().DistanceTo(entry) > 1E-6)
                                ncContour.ContourEntries.Add(entry);
                        }
                    }

                    predecessorLine = relevantCoEdge;
                }
                else
                {
                    // Curves that are neither arcs nor lines are approximated by 10 sampled points
                    // without corner handling.
                    var entries = GetOtherEntry(coEdge, 10, reverseContour);

                    if (i == coEdges.Count)
                    {
                        var entry = entries.First();
                        if (!ncContour.ContourEntries.Any() || ncContour.ContourEntries.Last().DistanceTo(entry) > 1E-6)
                            ncContour.ContourEntries.Add(entry);
                    }
                    else
                    {
                        foreach (var entry in entries)
                        {
                            if (!ncContour.ContourEntries.Any() || ncContour.ContourEntries.Last().DistanceTo(entry) > 1E-6)
                                ncContour.ContourEntries.Add(entry);
                        }
                    }

                    predecessorLine = null;
                }
            }

            // Replaces the first entry, computed when no predecessor was known, with the entry
            // from the extra pass, then drops that duplicate from the end.
            ncContour.ContourEntries[0] = ncContour.ContourEntries.Last();
            ncContour.ContourEntries.RemoveAt(ncContour.ContourEntries.Count - 1);

            // After the swap, the new first point may coincide with the second entry; it is
            // removed so no zero-length segment remains.
            if (ncContour.ContourEntries[0].DistanceTo(ncContour.ContourEntries[1]) < 1E-6)
                ncContour.ContourEntries.RemoveAt(0);

            return ncContour;
        }

        /// <summary>
        /// Returns the contour start point for one line, sometimes preceded by an extra point on a
        /// beam end plane. The point is taken from the co-edge that GetWeldPreparationData chooses,
        /// which may lie on a neighbouring face, and every returned entry carries that edge's bevel
        /// data.
        /// </summary>
        private List<ContourEntry> GetLineEntry(ICoEdge coLine, ICoEdge predecessor, Vector orientation, out ICoEdge relevantCoEdge, bool reverseContour)
        {
            var entries = new List<ContourEntry>();
            var weldPreparation = GetWeldPreparationData(coLine, out relevantCoEdge);
            IEdge edge = relevantCoEdge.GetEdge();
            // Parameters come from the chosen co-edge, which can run the opposite way to the
            // face's own line.
            var (startParameter, endParameter, _, _) = GetCurveData(relevantCoEdge, reverseContour);

            Point startPoint;
            Point endPoint;
            var opponentOrientation = relevantCoEdge.EndPoint.Subtract(relevantCoEdge.StartPoint).Normalize();
            // True when the chosen co-edge points against the face's line, so GetOrderedPoints
            // swaps its points back into the face's traversal order.
            var reverse = opponentOrientation.Dot(orientation) < 0;

            (startPoint, endPoint) = GetOrderedPoints(edge, startParameter, endParameter, ref reverse);

            if (predecessor?.GetEdge() is ILine predecessorEdge)
            {
                Point predecessorStartPoint = predecessorEdge.StartVertex.Point;
                var predecessorDirection = predecessorEdge.Direction.Normalize();
                // This plane contains the preceding line and the face normal. Intersecting it with
                // the current line gives the corner where the two lines meet, even when their
                // stored endpoints do not touch.
                Plane predecessorPlane = new Plane(predecessorStartPoint, predecessorDirection.Cross(FaceNormal));
                var faceIntersection = predecessorPlane.Intersect(new Line(startPoint, endPoint));

                if (faceIntersection.HasValue)
                {
                    // A corner beyond X = 0 is not used directly. The start is moved to where the
                    // current line crosses the end plane X = 0, and the point where the preceding
                    // line crosses that plane is inserted first, giving a clipped edge along the
                    // beam end.
                    if (faceIntersection.Value.X < 0)
                    {
                        var (predecessorStartParam, predecessorEndParam, _, _) = GetCurveData(predecessor, reverseContour);
                        (Point predecessorPointOne, Point predecessorPointTwo) = GetOrderedPoints(predecessorEdge, predecessorStartParam, predecessorEndParam, ref reverse);
                        Plane yzPlane = new Plane(Point.Zero, Vector.UnitX);
                        Point? intersection1 = yzPlane.Intersect(new Line(predecessorPointOne, predecessorPointTwo));
                        Point? intersection2 = yzPlane.Intersect(new Line(startPoint, endPoint));

                        // Fallback start on the end plane, keeping the corner's Y and Z, used when
                        // the current line does not cross the plane or crosses it at the corner
                        // itself.
                        Point borderPoint = new Point(0, faceIntersection.Value.Y, faceIntersection.Value.Z);

                        if (intersection1.HasValue)
                        {
                            // The extra point is skipped when it coincides with the corner,
                            // because the corner would then lie on the end plane already.
                            if (intersection1.Value.DistanceTo(faceIntersection.Value) > 1E-6)
                            {
                                var supplementaryEntry = new ContourEntry(ViewDirection, intersection1.Value, ' ', 0);
                                supplementaryEntry.WeldPreparation.AddRange(weldPreparation);
                                entries.Add(supplementaryEntry);
                            }
                        }

                        if (intersection2.HasValue)
                        {
                            if (intersection2.Value.DistanceTo(faceIntersection.Value) > 1E-6)
                                startPoint = intersection2.Value;
                            else
                                startPoint = borderPoint;
                        }
                        else
                            startPoint = borderPoint;
                    }
                    else if (faceIntersection.Value.X > BeamLength)
                    {
                        var (predecessorStartParam, predecessorEndParam, _, _) = GetCurveData(predecessor, reverseContour);
                        (Point predecessorPointOne, Point predecessorPointTwo) = GetOrderedPoints(predecessorEdge, predecessorStartParam, predecessorEndParam, ref reverse);
                        Plane yzPlane = new Plane(new Point(BeamLength, 0, 0), Vector.UnitX);
                        Point? intersection1 = yzPlane.Intersect(new Line(predecessorPointOne, predecessorPointTwo));
                        Point? intersection2 = yzPlane.Intersect(new Line(startPoint, endPoint));

                        Point borderPoint = new Point(BeamLength, faceIntersection.Value.Y, faceIntersection.Value.Z);

                        if (intersection1.HasValue)
                        {
                            if (intersection1.Value.DistanceTo(faceIntersection.Value) > 1E-6)
                            {
                                var supplementaryEntry = new ContourEntry(ViewDirection, intersection1.Value, ' ', 0);
                                supplementaryEntry.WeldPreparation.AddRange(weldPreparation);
                                entries.Add(supplementaryEntry);
                            }
                        }

                        if (intersection2.HasValue)
                        {
                            if (intersection2.Value.DistanceTo(faceIntersection.Value) > 1E-6)
                                startPoint = intersection2.Value;
                            else
                                startPoint = borderPoint;
                        }
                        else
                            startPoint = borderPoint;
                    }
                    else
                    {
                        // Corner inside the beam length: it becomes the start point, and the
                        // stored start of the line is ignored.
                        startPoint = faceIntersection.Value;
                    }
                }
            }

            var entry = new ContourEntry(ViewDirection, startPoint, ' ', 0);
            entry.WeldPreparation.AddRange(weldPreparation);
            entries.Add(entry);

            return entries;
        }

        /// <summary>
        /// Walks outward from a face edge across neighbouring faces, each step moving to the
        /// nearest parallel line on the next face. Faces that are inclined but not perpendicular to
        /// this face are collected as bevels. The out parameter returns the edge where the first
        /// face perpendicular to this one, or turned further, begins; that edge is the contour's
        /// outer extent.
        /// </summary>
        private List<WeldPreparationData> GetWeldPreparationData(ICoEdge innerCoEdge, out ICoEdge outerCoEdge)
        {
            List<WeldPreparationData> data = new List<WeldPreparationData>();
            var faceDataPairs = new List<(ICoEdge coLine, IFace face)>();
            ICoEdge currentCoEdge = innerCoEdge;
            IFace currentFace = PlanarFace;
            outerCoEdge = null;
            // The walk ends when GetParallelEdge finds no further line, or at one of the break
            // conditions below.
            while (currentCoEdge != null)
            {
                IFace nextFace = GetAdjacentFace(currentCoEdge.GetEdge(), currentFace);
                // Inner contours are searched only when ConsiderInnerContours is set; otherwise
                // null tells GetParallelEdge to use the outer contour alone.
                var innerContours = ConsiderInnerContours ? nextFace.GetContours().Where(contour => !contour.IsOuter).ToList() : null;
                var nextCoEdge = GetParallelEdge(currentCoEdge, nextFace.GetContours().First(cont => cont.IsOuter), innerContours);
                if (nextFace is IPlaneFace adjacentFace)
                {
                    var normal = adjacentFace.Normal;
                    // A normal at or beyond 90° from this face (dot ≤ 1E-6) marks the turn to the
                    // plate edge. Only the first such co-edge is kept as the outer edge.
                    if (normal.Dot(FaceNormal) <= 1E-6 && outerCoEdge == null)
                        outerCoEdge = currentCoEdge;

                    // A face parallel or antiparallel to this one is the opposite side of the
                    // plate, so the walk stops there.
                    if (1 - Math.Abs(adjacentFace.Normal.Dot(FaceNormal)) < 1E-6)
                        break;

                    // Perpendicular faces (dot near 0) are walked across but give no bevel. For
                    // example, a neighbour whose normal is 45° from this face's normal has a dot
                    // of about 0.707 and is recorded.
                    if (Math.Abs(adjacentFace.Normal.Dot(FaceNormal)) > 1E-6)
                        faceDataPairs.Add((nextCoEdge, nextFace));

                    currentCoEdge = nextCoEdge;
                    currentFace = nextFace;
                }
                else
                {
                    if (nextFace is ICylindricalFace cylindricalFace)
                    {
                        // Rounded transitions are crossed only before the outer edge is found and
                        // only if they sweep at most a quarter turn (π/2); larger cylinders and
                        // all other surface types stop the walk.
                        if (outerCoEdge != null || Math.Abs(cylindricalFace.UMax - cylindricalFace.UMin) > Math.PI / 2 + 1E-6)
                            break;

                        currentCoEdge = nextCoEdge;
                        currentFace = nextFace;
                    }
                    else
                        break;
                }
            }

            // With no turn found, the face's own edge is the outer extent and the bevel distances
            // are measured from it.
            if (outerCoEdge == null)
                outerCoEdge = innerCoEdge;

            // The plane through the outer edge, containing the face normal and the edge direction,
            // is where each bevel distance is measured to.
            var outerPlane = new Plane(outerCoEdge.StartPoint, FaceNormal.Cross(outerCoEdge.EndPoint.Subtract(outerCoEdge.StartPoint).Normalize()));

            foreach ((ICoEdge coLine, IFace face) in faceDataPairs)
            {
                data.Add(CreateWeldPreparationData(coLine.GetEdge() as ILine, face as IPlaneFace, outerPlane));
            }

            return data;
        }

        /// <summary>
        /// Picks the face across the edge by comparing normals at the parameter centre of each
        /// face. face1 counts as the excluded face when its centre normal is parallel or
        /// antiparallel to the excluded face's, and face2 is returned in that case.
        /// </summary>
        private IFace GetAdjacentFace(IEdge edge, IFace excludedFace)
        {
            (IFace face1, IFace face2) = edge.GetAdjacentFaces();
            double alpha = 1;

            Vector GetCenterNormal(IFace face)
            {
                double uCenter = face.UMin + (face.UMax - face.UMin) / 2;
                double vCenter = face.VMin + (face.VMax - face.VMin) / 2;
                return face.Evaluate(uCenter, vCenter).Item2;
            }

            Vector face1Normal = GetCenterNormal(face1).Normalize();

            if (alpha - Math.Abs(face1Normal.Dot(GetCenterNormal(excludedFace).Normalize())) < 1E-6)
                return face2;
            else
                return face1;
        }

        /// <summary>
        /// Among line co-edges parallel to the given line, in either direction, returns the one
        /// whose midpoint is nearest without coinciding. The matching co-edge itself has the same
        /// midpoint, so it is skipped, and the nearest other parallel line on the face is returned.
        /// Returns null when none exists.
        /// </summary>
        private ICoEdge GetParallelEdge(ICoEdge coLine, IContour outerContour, List<IContour> innerContour = null)
        {
            ILine line = coLine.GetEdge() as ILine;
            List<ICoEdge> parallelCoLines = outerContour.GetCoEdges().Where(coEdge =>
            {
                if (coEdge.GetEdge() is ILine edge)
                    return 1 - Math.Abs(line.Direction.Normalize().Dot(edge.Direction.Normalize())) < 1E-6;

                return false;
            }).ToList();

            if (innerContour != null)
                parallelCoLines.AddRange(innerContour.SelectMany(contour => contour.GetCoEdges()).Where(coEdge =>
                {
                    if (coEdge.GetEdge() is ILine edge)
                        return 1 - Math.Abs(line.Direction.Normalize().Dot(edge.Direction.Normalize())) < 1E-6;

                    return false;
                }));

            if (!parallelCoLines.Any())
                return null;

            // Sorted by midpoint distance, so the first candidate more than 1E-6 away is the
            // closest distinct line.
            foreach (var parallelCoLine in parallelCoLines.OrderBy(parallelCoLine => ToMidPoint(coLine).DistanceTo(ToMidPoint(parallelCoLine))))
            {
                if (ToMidPoint(coLine).DistanceTo(ToMidPoint(parallelCoLine)) > 1E-6)
                    return parallelCoLine;
            }

            return null;
        }

        /// <summary>
        /// Turns one arc co-edge into entries that carry a signed radius: positive for clockwise
        /// and negative for counter-clockwise as seen from the view direction. Throws when the edge
        /// is not an arc.
        /// </summary>
        private List<ContourEntry> GetArcEntries(ICoEdge coArc, Vector predecessorTangent, Vector successorTangent, bool reverseContour)
        {
            var edge = coArc.GetEdge();
            if (edge is IArc arc)
            {
                List<ContourEntry> entries = new List<ContourEntry>();

                var (startParameter, endParameter, tangentOne, tangentTwo) = GetCurveData(coArc, reverseContour);

                Point startPoint = edge.Evaluate(startParameter);
                Point endPoint = edge.Evaluate(endParameter);
                var radius = arc.Radius;
                // Sweep angle in radians. For radius 10, a quarter arc (length ≈ 15.71) gives ≈
                // 1.571, and a three-quarter arc (length ≈ 47.12) gives ≈ 4.712, which is above π.
                var tP = edge.Length / radius;
                var middlePoint = edge.Evaluate(startParameter + (endParameter - startParameter) / 2);

                // A full circle has the same start and end point, so it is written as two opposite
                // points: the start and the point at the middle parameter.
                if (arc.IsCircle)
                {
                    entries.Add(new ContourEntry(ViewDirection, startPoint, ' ', radius));
                    entries.Add(new ContourEntry(ViewDirection, middlePoint, ' ', radius));

                    return entries;
                }

                var startToEndVec = endPoint.Subtract(startPoint).Normalize();
                var startToMiddleVec = middlePoint.Subtract(startPoint).Normalize();
                // The cross product of start→middle and start→end points along or against the view
                // normal depending on which way the arc turns.
                var isArcCw = startToMiddleVec.Cross(startToEndVec);

                // Reversing the contour flips the traversal, so the sign applied to the view
                // normal is flipped as well to keep the clockwise test consistent.
                int calculationFactor = reverseContour ? 1 : -1;
                var isReallyArcCw = isArcCw.Dot(Utility.GetFaceNormalFromViewDirection(ViewDirection).Scale(calculationFactor)) > 0;

                // Tangency needs |dot| above 0.999999 at both ends, which is within about 0.08° in
                // either direction.
                var tangetConnection = Math.Abs(tangentOne.Dot(predecessorTangent)) > 0.999999 && Math.Abs(tangentTwo.Dot(successorTangent)) > 0.999999;

                radius = isReallyArcCw ? radius : radius * -1;

                entries.Add(new ContourEntry(ViewDirection, startPoint, ' ', radius));

                // Only counter-clockwise arcs get a centre-point entry, flagged 't' when the arc
                // joins both neighbours tangentially and 'w' otherwise.
                if (!isReallyArcCw)
                    entries.Add(new ContourEntry(ViewDirection, arc.Center, tangetConnection ? 't' : 'w', radius));

                // An arc sweeping more than half a circle gets its midpoint added so the arc
                // through the points is unambiguous.
                if (tP > Math.PI)
                    entries.Add(new ContourEntry(ViewDirection, middlePoint, ' ', radius));

                return entries;
            }

            throw new ArgumentException("Edge is not an arc", nameof(coArc));
        }

        /// <summary>
        /// Samples the curve at evenly spaced parameters from its start. The end point is left out
        /// because it is the next edge's start.
        /// </summary>
        private List<ContourEntry> GetOtherEntry(ICoEdge coEdge, int resolution, bool reverseContour)
        {
            var edge = coEdge.GetEdge();
            List<ContourEntry> entries = new List<ContourEntry>();
            var (startParameter, endParameter, _, _) = GetCurveData(coEdge, reverseContour);
            // With resolution 10 over parameters 0..1, the points lie at 0, 0.1, …, 0.9.
            var delta = (endParameter - startParameter) / resolution;

            for (int i = 0; i < resolution; i++)
            {
                Point point = edge.Evaluate(startParameter + i * delta);
                entries.Add(new ContourEntry(ViewDirection, point, ' ', 0));
            }

            return entries;
        }

        /// <summary>
        /// Finds which parameter end of the edge lies at the co-edge's start, since a co-edge may
        /// run along its edge backwards, and returns parameters in traversal order. The tangents
        /// are the edge's own unit tangents at those parameters, so their sign follows the edge
        /// parametrisation; callers only compare them with |dot|.
        /// </summary>
        private (double Start, double End, Vector StartTangent, Vector EndTangent) GetCurveData(ICoEdge coEdge, bool reverse)
        {
            var edge = coEdge.GetEdge();
            Point point = edge.Evaluate(edge.UMin);

            double start, end;
            if (point.DistanceTo(coEdge.StartPoint) < 1E-6)
            {
                start = edge.UMin;
                end = edge.UMax;
            }
            else
            {
                start = edge.UMax;
                end = edge.UMin;
            }

            Vector startTangent = edge.EvaluateTangent(start).Normalize();
            Vector endTangent = edge.EvaluateTangent(end).Normalize();

            // Reversal swaps both parameters and tangents together so each tangent stays paired
            // with its point.
            if (reverse)
                return (end, start, endTangent, startTangent);
            else
                return (start, end, startTangent, endTangent);
        }

        /// <summary>
        /// Converts an inner contour without corner trimming or bevels: lines give their start
        /// point, arcs give signed-radius entries, and other curves give sampled points.
        /// </summary>
        private NcContour ConvertContour(IContour contour, bool reverseContour = false)
        {
            var contourType = contour.IsOuter ? ContourType.Outer : ContourType.Inner;
            var ncContour = new NcContour(ViewDirection, contourType);

            List<ICoEdge> coEdges = contour.GetCoEdges().ToList();
            if (reverseContour)
                coEdges.Reverse();

            for (int i = 0; i < coEdges.Count; i++)
            {
                int predecessorIndex = (i - 1 + coEdges.Count) % coEdges.Count;
                int successorIndex = (i + 1) % coEdges.Count;

                var coEdge = coEdges[i];
                var edge = coEdge.GetEdge();
                (double start, double end, Vector startTangent, Vector endTangent) = GetCurveData(coEdge, reverseContour);
                var startPoint = edge.Evaluate(start);
                var endPoint = edge.Evaluate(end);

                if (edge is IArc arc)
                {
                    var radius = arc.Radius;
                    var tP = edge.Length / radius;
                    var (_, _, _, predecessorTangent) = GetCurveData(coEdges[predecessorIndex], reverseContour);
                    var (_, _, successorTangent, _) = GetCurveData(coEdges[successorIndex], reverseContour);
                    var middlePoint = edge.Evaluate(start + (end - start) / 2);

                    var startToEndVec = endPoint.Subtract(startPoint).Normalize();
                    var startToMiddleVec = middlePoint.Subtract(startPoint).Normalize();
                    var isArcCw = startToMiddleVec.Cross(startToEndVec);

                    // Unlike GetArcEntries, the view normal is always negated here, whatever the
                    // reverse flag.
                    var isReallyArcCw = isArcCw.Dot(Utility.GetFaceNormalFromViewDirection(ViewDirection).Scale(-1)) > 0;

                    var tangetConnection = Math.Abs(startTangent.Dot(predecessorTangent)) > 0.999999 && Math.Abs(endTangent.Dot(successorTangent)) > 0.999999;

                    radius = isReallyArcCw ? radius : radius * -1;

                    ncContour.ContourEntries.Add(new ContourEntry(ViewDirection, startPoint, ' ', radius));

                    // Here the centre entry depends on tangency rather than turning direction; it
                    // is written only for non-tangent arcs, flagged 't' for clockwise and 'w'
                    // otherwise.
                    if (!tangetConnection)
                        ncContour.ContourEntries.Add(new ContourEntry(ViewDirection, arc.Center, isReallyArcCw ? 't' : 'w', radius));

                    if (tP > Math.PI)
                        ncContour.ContourEntries.Add(new ContourEntry(ViewDirection, middlePoint, ' ', radius));
                }
                else if (edge is ILine)
                {
                    ncContour.ContourEntries.Add(new ContourEntry(ViewDirection, startPoint, ' ', 0));
                }
                else
                {
                    // Gives SplineResolution + 1 points, none at the end. With SplineResolution 4
                    // over 0..1, delta is 0.2 and the points are 0, 0.2, 0.4, 0.6 and 0.8.
                    var delta = (end - start) / (Settings.SplineResolution + 1);

                    for (int j = 0; j <= Settings.SplineResolution; j++)
                    {
                        ncContour.ContourEntries.Add(new ContourEntry(ViewDirection, edge.Evaluate(start + j * delta), ' ', 0));
                    }
                }
            }

            return ncContour;
        }

        /// <summary>
        /// Builds the hole descriptor for a contour already classified by IsBoreHole. The reference
        /// arc is the one with the smallest centre X. Counter sinks also return, through the out
        /// parameter, a clearance hole for the narrow bore.
        /// </summary>
        private NcHoleDescriptor ConvertBoreHole(IContour contour, BoreHoleType holeType, out ClearanceHoleDescriptor innerBoreDescriptor)
        {
            innerBoreDescriptor = null;
            var edges = contour.GetEdges().ToList();

            var arcs = edges.Where(edge => edge is IArc).Cast<IArc>().OrderBy(arcEdge => arcEdge.Center.X).ToList();
            var arc = arcs[0];

            // Crosses the non-planar wall next to the reference arc to the arc at its other end,
            // which is not part of this contour. It returns the distance between the two centres
            // as the depth and gives that arc's radius.
            double FindBottomArcAndReturnDistance(out double bottomArcRadius)
            {
                var (face1, face2) = arc.GetAdjacentFaces();
                var bottomArc = (face1 is IPlaneFace ? face2 : face1).GetEdges().Where(edge => edge is IArc).Where(edge => !edges.Aggregate(false, (acc, next) => acc || next.IsEqual(edge))).First() as IArc;
                bottomArcRadius = bottomArc.Radius;

                return arc.Center.DistanceTo(bottomArc.Center);
            }

            // Full cone opening angle, twice the half angle of the conical wall next to the
            // reference arc.
            double GetOpeningAngle()
            {
                var (face1, face2) = arc.GetAdjacentFaces();
                var face = face1 is IConicalFace ? face1 as IConicalFace : face2 as IConicalFace;

                return face.HalfAngle * 2;
            }

            // The in-plane coordinate other than X: Y for Front/Back views and Z for Top/Bottom;
            // any other view gives 0.
            double GetValueBasedOnViewDirection(Vector vector)
            {
                switch (ViewDirection)
                {
                    case ViewDirection.Front:
                    case ViewDirection.Back:
                        return vector.Y;
                    case ViewDirection.Top:
                    case ViewDirection.Bottom:
                        return vector.Z;
                    default:
                        return 0;
                }
            }

            Vector GetRelativePosition(IArc arcEdge, ILine tangentLine)
            {
                Point lineStart = tangentLine.StartVertex.Point;
                Point lineEnd = tangentLine.EndVertex.Point;
                // Points from the line end nearer the arc centre to the far end, giving the
                // direction the slot extends away from that arc.
                var relativePosition = lineStart.DistanceTo(arcEdge.Center) < lineEnd.DistanceTo(arcEdge.Center) ? lineEnd.Subtract(lineStart) : lineStart.Subtract(lineEnd);

                return relativePosition.Normalize();
            }

            // Edges are compared with IsEqual rather than by reference, so an edge counts as part
            // of the contour when it matches any edge in it.
            bool IsEdgeInBorder(IEdge edge)
            {
                return edges.Aggregate(false, (acc, next) => acc || edge.IsEqual(next));
            }

            List<ILine> tangentLines;
            double depth, outerBorderRadius;
            Vector position;
            Vector direction;

            switch (holeType)
            {
                case BoreHoleType.None:
                    return null;
                case BoreHoleType.ClearanceHole:
                    return new ClearanceHoleDescriptor(ViewDirection, arc.Center, arc.Radius);
                case BoreHoleType.CounterBore:
                    var distanceCounterBore = FindBottomArcAndReturnDistance(out outerBorderRadius);
                    return new CounterBoreDescriptor(ViewDirection, arc.Center, arc.Radius, distanceCounterBore);
                case BoreHoleType.CounterSink:
                    var distanceCounterSink = FindBottomArcAndReturnDistance(out outerBorderRadius);
                    // The counter sink's inner clearance hole uses the radius of the arc at the
                    // bottom of the cone.
                    innerBoreDescriptor = new ClearanceHoleDescriptor(ViewDirection, arc.Center, outerBorderRadius);
                    return new CounterSinkDescriptor(ViewDirection, arc.Center, arc.Radius, distanceCounterSink, GetOpeningAngle());
                case BoreHoleType.LongHole:
                    // The depth is the wall length only when the slot has a stepped floor;
                    // otherwise 0.
                    depth = IsSinkHole(edges, arc) ? FindBottomArcAndReturnDistance(out outerBorderRadius) : 0;
                    // A two-arc slot has two half-round ends joined by two lines. One bordering
                    // tangent line is enough to give the length and direction, and the second
                    // length is 0.
                    if (edges.Count(edge => edge is IArc) == 2)
                    {
                        tangentLines = arc.GetTangentEdges()?.Where(e => e is ILine && IsEdgeInBorder(e)).FirstOrDefault() as ILine is { } line ? new List<ILine> { line } : null;
                        if (tangentLines == null)
                            return null;

                        position = GetRelativePosition(arc, tangentLines[0]);
                        direction = Vector.UnitX;
                        // Acos only returns 0..π, so the sign is taken from the Y or Z component.
                        // In the Front view, direction (0,1,0) gives +π/2 and (0,−1,0) gives −π/2.
                        var angle1 = Math.Acos(direction.Dot(position));

                        if (GetValueBasedOnViewDirection(position) < 0)
                            angle1 *= -1;

                        return new LongHoleDescriptor(ViewDirection, arc.Center, arc.Radius, tangentLines[0].Length, 0, angle1, depth);
                    }

                    // A four-arc slot has four rounded corners. The reference arc is the one with
                    // the lowest Y or Z centre; on a tie within 1E-6, the one with the smaller X
                    // is taken.
                    var pairOfArcs = edges.Where(edge => edge is IArc).Cast<IArc>().OrderBy(arcEdge => GetValueBasedOnViewDirection(arcEdge.Center.ToVector())).ToList();

                    var filteredArc = Math.Abs(GetValueBasedOnViewDirection(pairOfArcs[0].Center.ToVector()) - GetValueBasedOnViewDirection(pairOfArcs[1].Center.ToVector())) < 1E-6 ? pairOfArcs[0].Center.X <= pairOfArcs[1].Center.X ? pairOfArcs[0] : pairOfArcs[1] : pairOfArcs[0];

                    // Two contour lines touch the reference corner arc; their lengths become the
                    // two side lengths of the slot.
                    tangentLines = filteredArc.GetTangentEdges().Where(e => e is ILine && IsEdgeInBorder(e)).Cast<ILine>().ToList();

                    position = GetRelativePosition(filteredArc, tangentLines[0]);
                    direction = GetRelativePosition(filteredArc, tangentLines[1]);

                    ILine smallerAngleLine;
                    ILine biggerAngleLine;

                    // The line leaving closer to the +X direction supplies the rotation angle and
                    // the first length; the other supplies the second length.
                    if (Math.Acos(position.Dot(Vector.UnitX)) < Math.Acos(direction.Dot(Vector.UnitX)))
                    {
                        smallerAngleLine = tangentLines[0];
                        biggerAngleLine = tangentLines[1];
                    }
                    else
                    {
                        smallerAngleLine = tangentLines[1];
                        biggerAngleLine = tangentLines[0];
                    }

                    position = GetRelativePosition(filteredArc, smallerAngleLine);
                    var direction2 = Vector.UnitX;
                    var angle2 = Math.Acos(direction2.Dot(position));

                    if (GetValueBasedOnViewDirection(position) < 0)
                        angle2 *= -1;

                    return new LongHoleDescriptor(ViewDirection, filteredArc.Center, filteredArc.Radius, smallerAngleLine.Length, biggerAngleLine.Length, angle2, depth);
            }

            return null;
        }

        /// <summary>
        /// Classifies a contour as a bore hole. A contour made only of concentric arcs is a round
        /// hole, typed by the wall next to its first arc. A contour with equal numbers of arcs and
        /// lines, 2 or 4 of each, all with roughly equal radii, is a long hole. Anything else gives
        /// None and false.
        /// </summary>
        internal bool IsBoreHole(IContour contour, out BoreHoleType holeType)
        {
            var edges = contour.GetEdges();

            if (edges.Aggregate(true, (acc, edge) => acc && edge is IArc) && Utility.AreConcentric(edges.Cast<IArc>()))
            {
                var edge = edges.First() as IArc;
                (IFace face1, IFace face2) = edge.GetAdjacentFaces();
                // The non-planar face next to the rim arc is the hole wall; its surface type
                // decides the hole type.
                var interestingFace = (face1 is IPlaneFace ? face2 : face1);

                // Checked before the cylinder test because a counter bore also has a cylindrical
                // wall; what sets it apart is the stepped floor found by IsSinkHole.
                if (IsSinkHole(edges, edge))
                {
                    holeType = BoreHoleType.CounterBore;
                    return true;
                }

                if (interestingFace is ICylindricalFace)
                {
                    holeType = BoreHoleType.ClearanceHole;
                    return true;
                }

                if (interestingFace is IConicalFace)
                {
                    holeType = BoreHoleType.CounterSink;
                    return true;
                }
            }
            else
            {
                var arcs = edges.Where(edge => edge is IArc).Cast<IArc>().ToList();
                var linesOnFace = edges.Where(edge => edge is ILine).Cast<ILine>().ToList();

                if (arcs.Count == linesOnFace.Count)
                {
                    // Two arcs form a slot with round ends; four arcs form a slot with rounded
                    // corners.
                    if (arcs.Count == 2 || arcs.Count == 4)
                    {
                        var radius = arcs.First().Radius;
                        if (arcs.Aggregate(true, (acc, next) => acc && CoreMath.EqualsRoughly(next.Radius, radius)))
                        {
                            holeType = BoreHoleType.LongHole;
                            return true;
                        }
                    }
                }
            }

            holeType = BoreHoleType.None;
            return false;
        }

        /// <summary>
        /// True when the cylindrical wall next to the arc ends at another arc, and the face beyond
        /// that arc is a plane whose normal points the same way as this face, meaning a step floor
        /// and not the opposite plate side.
        /// </summary>
        private bool IsSinkHole(IEnumerable<IEdge> edges, IArc arc)
        {
            var (face1, face2) = arc.GetAdjacentFaces();
            var commonFace = face1 is IPlaneFace ? face2 : face1;
            if (commonFace is ICylindricalFace cylindricalFace)
            {
                // The far arc of the wall is any arc edge of the cylinder that is not in this
                // contour.
                var innerArc = cylindricalFace.GetEdges().Where(edge => edge is IArc).Where(edge => !edges.Aggregate(false, (acc, next) => acc || edge.IsEqual(next))).FirstOrDefault() as IArc;
                
                if (innerArc is null)
                    return false;

                (face1, face2) = innerArc.GetAdjacentFaces();
                if ((face1.Equals(commonFace) ? face2 : face1) is IPlaneFace planeFace)
                {
                    if (FaceNormal.Dot(planeFace.Normal) > 0)
                    {
                        return true;
                    }

                    return false;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Evaluates both parameters and returns the points, swapped when reverse is set.
        /// </summary>
        private static (Point, Point) GetOrderedPoints(IEdge edge, double startParam, double endParam, ref bool reverse)
        {
            Point pointOne = reverse ? edge.Evaluate(endParam) : edge.Evaluate(startParam);
            Point pointTwo = reverse ? edge.Evaluate(startParam) : edge.Evaluate(endParam);
            return (pointOne, pointTwo);
        }

        /// <summary>
        /// Derives one bevel as an angle and a distance. A ray runs from the bevel line's start
        /// across the adjacent face, perpendicular to the line. The distance is measured between
        /// where that ray meets the plate surface and where it meets the outer plane. When either
        /// intersection is missing, (0, 0) is returned.
        /// </summary>
        private WeldPreparationData CreateWeldPreparationData(ILine coLine, IPlaneFace adjacentFace, Plane outerPlane)
        {
            bool invert;
            // invert is true when the bevel face's normal points against this face's; such bevels
            // are measured from the opposite plate side.
            if (!(invert = adjacentFace.Normal.Dot(FaceNormal) < 0))
            {
                // Line direction × face normal lies in the bevel face and is perpendicular to the
                // line, so the ray runs across the bevel.
                var orientationVector = coLine.Direction.Normalize().Cross(adjacentFace.Normal);
                var borderPlane = new Plane(PlanarFace.RootPoint, PlanarFace.Normal);
                var outerEdge = borderPlane.Intersect(new Line(coLine.StartVertex.Point, orientationVector));
                var intersectionPoint = outerPlane.Intersect(new Line(coLine.StartVertex.Point, orientationVector));

                if (outerEdge.HasValue && intersectionPoint.HasValue)
                {
                    // Measured along Z for Front/Back views and along Y otherwise, the in-plane
                    // axis other than the beam's X.
                    var distance = (ViewDirection == ViewDirection.Front || ViewDirection == ViewDirection.Back) ? Math.Abs(outerEdge.Value.Z - intersectionPoint.Value.Z) : Math.Abs(outerEdge.Value.Y - intersectionPoint.Value.Y);

                    if (!invert)
                        distance = PlateThickness - distance;

                    // The angle is measured from the plate normal. A bevel normal 60° from the
                    // face normal has a dot of 0.5 and an acos of π/3, so the angle is π/6 (30°);
                    // inverted bevels use the flipped normal and a negative sign.
                    var angle = !invert ? (Math.PI / 2) - Math.Acos(FaceNormal.Dot(adjacentFace.Normal)) : -((Math.PI / 2) - Math.Acos(FaceNormal.Scale(-1).Dot(adjacentFace.Normal)));

                    return new WeldPreparationData(angle, distance);
                }
            }
            else
            {
                var orientationVector = coLine.Direction.Normalize().Cross(adjacentFace.Normal);
                // The opposite plate surface: the face plane moved PlateThickness against the
                // normal, with the normal flipped.
                var borderPlane = new Plane(PlanarFace.RootPoint.Add(PlanarFace.Normal.Scale(-PlateThickness)), PlanarFace.Normal.Scale(-1));
                var outerEdge = borderPlane.Intersect(new Line(coLine.StartVertex.Point, orientationVector));
                var intersectionPoint = outerPlane.Intersect(new Line(coLine.StartVertex.Point, orientationVector));

                if (outerEdge.HasValue && intersectionPoint.HasValue)
                {
                    var distance = (ViewDirection == ViewDirection.Front || ViewDirection == ViewDirection.Back) ? Math.Abs(outerEdge.Value.Z - intersectionPoint.Value.Z) : Math.Abs(outerEdge.Value.Y - intersectionPoint.Value.Y);

                    if (!invert)
                        distance = PlateThickness - distance;

                    var angle = !invert ? (Math.PI / 2) - Math.Acos(FaceNormal.Dot(adjacentFace.Normal)) : -((Math.PI / 2) - Math.Acos(FaceNormal.Scale(-1).Dot(adjacentFace.Normal)));

                    return new WeldPreparationData(angle, distance);
                }
            }

            return new WeldPreparationData(0, 0);
        }
        
        /// <summary>
        /// Midpoint of the straight segment between the co-edge's endpoints, not a point on the
        /// curve; GetParallelEdge uses it to rank lines.
        /// </summary>
        internal static Point ToMidPoint(ICoEdge coEdge)
        {
            var startPoint = coEdge.StartPoint;
            var toMidPoint = coEdge.EndPoint.Subtract(coEdge.StartPoint).Scale(0.5);

            return startPoint.Add(toMidPoint);
        }
    }
}
