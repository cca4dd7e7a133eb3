/*
 * Extension helpers for planar geometry on polygons and line segments: edge-by-edge intersection
 * tests, point-in-polygon and circle-in-polygon checks, endpoint connection tests, distances along
 * a direction, plane-plane intersection and fitting a plane through points. Most polygon routines
 * walk Polygon.Contour and call IntersectionBetweenLine once per edge. That method gets the
 * crossing point from Zenledex.Core.Numerics.Intersection.SegmentSegment and handles collinear
 * overlaps through IsPointOnLineSegment. Each ISketchSegment overload keeps only the two points
 * from GetPoints, builds a straight LineSegment between them and forwards to the LineSegment
 * version. The class holds no state beyond two tolerance constants.
 */
using System;
using System.Collections.Generic;
using Zenledex.Core.Numerics;
using Zenledex.FacadeLibrary.Geometry;
using System.Linq;

namespace Zenledex.FacadeLibrary.Math
{
    /// <summary>
    /// Class for intersection math operations
    /// </summary>
    public static class Intersection
    {
        /// <summary>
        /// Threshold for treating a segment as zero-length and for the parallel test, where two
        /// directions count as parallel when the absolute dot product of their Direction vectors
        /// exceeds 1 - 1e-6.
        /// </summary>
        private const double Epsilon = 1e-6;
        /// <summary>
        /// Proximity tolerance in model units for endpoint matching, the on-segment test and
        /// connection tests; IsPointOnLineSegment also uses it as a dot-product threshold.
        /// </summary>
        private const double distanceTolerance = 0.01;

        /// <summary>
        /// Test if line is intersection a rectangle
        /// </summary>
        /// <param name="rectangle"></param>
        /// <param name="line"></param>
        /// <param name="IntersectionPoints">outpu, intersection points</param>
        /// <param name="IgnoreLineWithSameDirection">Line are intersection if parallel and on same xy palne</param>
        /// <returns>True if line is intersection</returns>
        public static bool IntersectionLineWithRectangle(this FacadeTile rectangle, LineSegment line, out List<Point> IntersectionPoints, bool IgnoreLineWithSameDirection = true)
        {
            // The tile contributes only its Polygon, so the result is exactly that of the polygon
            // overload with the same flag.
            return IntersectionLineWithPolygon(rectangle.Polygon, line, out IntersectionPoints, IgnoreLineWithSameDirection);
        }

        /// <summary>
        /// Test if line is intersection a polygon
        /// </summary>
        /// <param name="polygon"></param>
        /// <param name="lineSegment"></param>
        /// <param name="IntersectionPoints">outpu, intersection points</param>
        /// <param name="IgnoreLineWithSameDirection">Line are intersection if parallel and on same xy palne</param>
        /// <returns>True if line is intersection</returns>
        public static bool IntersectionLineWithPolygon(this Polygon polygon, LineSegment lineSegment, out List<Point> IntersectionPoints, bool IgnoreLineWithSameDirection = true)
        {
            // Set when at least one contour edge reports an intersection, even if that edge yields
            // no point.
            bool itersect = false;
            // Points from all edges accumulate here in contour order; duplicates are not removed.
            IntersectionPoints = new List<Point>();
            foreach (LineSegment line in polygon.Contour)
            {
                // The two nullable outs select the overload that can report two points, which
                // matters for a collinear overlap where both ends of the shared part are returned.
                if (IntersectionBetweenLine(line, lineSegment, out Point? intersectionPoint, out Point? intersectionPoint2, IgnoreLineWithSameDirection))
                {
                    itersect = true;
                    // A hit can still leave either out null, for example a collinear overlap where
                    // only one endpoint lies on the other segment.
                    if (intersectionPoint != null)
                    {
                        IntersectionPoints.Add((Point)intersectionPoint);
                    }
                    if (intersectionPoint2 != null)
                    {
                        IntersectionPoints.Add((Point)intersectionPoint2);
                    }
                }
            }
            return itersect;
        }

        /// <summary>
        /// Test if line is intersection a polygon
        /// </summary>
        /// <param name="polygon"></param>
        /// <param name="lineSegment"></param>
        /// <param name="IntersectionPoints">outpu, intersection points</param>
        /// <param name="IgnoreLineWithSameDirection">Line are intersection if parallel and on same xy palne</param>
        /// <returns>True if line is intersection</returns>
        public static bool IntersectionLineWithPolygon(this Polygon polygon, ISketchSegment lineSegment, out List<Point> IntersectionPoints, bool IgnoreLineWithSameDirection = true)
        {
            (Point, Point) points = lineSegment.GetPoints();
            // Only the two points from GetPoints are used, so the sketch segment is tested as the
            // straight segment between them.
            return IntersectionLineWithPolygon(polygon, new LineSegment(points.Item1, points.Item2), out IntersectionPoints, IgnoreLineWithSameDirection);
        }

        /// <summary>
        /// Test if line is intersection a polygon and return intersection lines
        /// </summary>
        /// <param name="polygon"></param>
        /// <param name="lineSegment"></param>
        /// <param name="IntersectionPoints">outpu, intersection points</param>
        /// <param name="lineSegments">lineSegments</param>
        /// <param name="IgnoreLineWithSameDirection">Line are intersection if parallel and on same xy palne</param>
        /// <returns>True if line is intersection</returns>
        public static bool IntersectionLineWithPolygon(this Polygon polygon, LineSegment lineSegment, out List<Point> IntersectionPoints, out List<LineSegment> lineSegments, bool IgnoreLineWithSameDirection = true)
        {
            // This variant uses the single-point overload, so a collinear overlap adds one point
            // per edge, not two.
            bool itersect = false;
            IntersectionPoints = new List<Point>();
            lineSegments = new List<LineSegment>();
            foreach (LineSegment line in polygon.Contour)
            {
                if (IntersectionBetweenLine(line, lineSegment, out Point intersectionPoint, IgnoreLineWithSameDirection))
                {
                    itersect = true;
                    IntersectionPoints.Add(intersectionPoint);
                    // The edge is added together with its point, so the two lists stay
                    // index-aligned: IntersectionPoints[i] lies on lineSegments[i].
                    lineSegments.Add(line);
                }
            }
            return itersect;
        }
        /// <summary>
        /// Test if line is intersection a polygon and return intersection lines
        /// </summary>
        /// <param name="polygon"></param>
        /// <param name="lineSegment"></param>
        /// <param name="IntersectionPoints">outpu, intersection points</param>
        /// <param name="lineSegments">lineSegments</param>
        /// <param name="IgnoreLineWithSameDirection">Line are intersection if parallel and on same xy palne</param>
        /// <returns>True if line is intersection</returns>
        public static bool IntersectionLineWithPolygon(this Polygon polygon, ISketchSegment lineSegment, out List<Point> IntersectionPoints, out List<LineSegment> lineSegments, bool IgnoreLineWithSameDirection = true)
        {
            (Point, Point) points = lineSegment.GetPoints();
            // Converts the sketch segment to its end-to-end LineSegment and forwards, so both out
            // lists follow the LineSegment overload's pairing.
            return IntersectionLineWithPolygon(polygon,new LineSegment(points.Item1, points.Item2), out IntersectionPoints, out lineSegments, IgnoreLineWithSameDirection);
        }

        /// <summary>
        /// Test if polygon is intersection with other polygon on plane
        /// </summary>
        /// <param name="poly"></param>
        /// <param name="other"></param>
        /// <param name="plane"></param>
        /// <returns>True if polygon are intersecting each other</returns>
        public static bool IntersectWithPolygonOnPlane(this Polygon poly, Polygon other, Plane plane)
        {
            // Both outlines are flattened onto the plane first, so polygons at different depths
            // along the plane normal can still intersect.
            bool result = false;
            List<LineSegment> lineSegments = new List<LineSegment>();
            foreach (LineSegment line in poly.Contour)
            {
                // Each projected edge keeps its contour order, so the projected polygon follows
                // the same outline as the original.
                lineSegments.Add(new LineSegment(plane.ProjectPointOntoPlane(line.StartPoint), plane.ProjectPointOntoPlane(line.EndPoint)));
            }
            Polygon thisPolygon = new Polygon(lineSegments);
            List<LineSegment> otherSegments = new List<LineSegment>();

            foreach (LineSegment line in other.Contour)
            {
                LineSegment newLine = new LineSegment(plane.ProjectPointOntoPlane(line.StartPoint), plane.ProjectPointOntoPlane(line.EndPoint));
                otherSegments.Add(newLine);
                // An edge of the other polygon counts as overlap if it crosses any projected edge
                // of this polygon, or if either of its ends lies inside it. The search stops at
                // the first such edge.
                if (IntersectionLineWithPolygon(thisPolygon, newLine, out List<Point> ints) || IsPointInPolygon(thisPolygon, newLine.StartPoint) || IsPointInPolygon(thisPolygon, newLine.EndPoint))
                {
                    result = true;
                    break;
                }
            }
            // If no edge of the other polygon touches or enters this one, the only remaining
            // overlap is this polygon lying wholly inside the other. Testing one vertex of this
            // polygon is enough to detect that.
            if (!result && otherSegments.Count > 0 && thisPolygon.Contour.Count > 0)
                result = IsPointInPolygon(new Polygon(otherSegments), thisPolygon.Contour.First().StartPoint);
            return result;
        }

        /// <summary>
        /// Return position of segment in the direction of Y
        /// </summary>
        /// <param name="lineSegments"></param>
        /// <param name="Ydir"></param>
        /// <returns>position result double.MaxValue if there is no segment in list</returns>
        public static double WeightedPositionInDir(this List<LineSegment> lineSegments, Vector Ydir)
        {
            // An empty list gives double.MaxValue, so when positions are compared it ranks beyond
            // any real one.
            if (lineSegments.Count == 0)
                return double.MaxValue;

            // The position is the smallest dot product of any endpoint with Ydir. For example,
            // endpoints (0,2,0) and (3,5,0) with Ydir (0,1,0) give 2.
            double smallestPoint = lineSegments.ElementAt(0).StartPoint.ToVector().Dot(Ydir);

            foreach (LineSegment segment in lineSegments)
            {
                // Start and end are both checked because segment orientation is arbitrary, so
                // either end may be the lowest.
                if (smallestPoint > segment.StartPoint.ToVector().Dot(Ydir))
                    smallestPoint = segment.StartPoint.ToVector().Dot(Ydir);

                if (smallestPoint > segment.EndPoint.ToVector().Dot(Ydir))
                    smallestPoint = segment.EndPoint.ToVector().Dot(Ydir);
            }
            return smallestPoint;
        }

        /// <summary>
        /// Return position of segment in the direction of Y
        /// </summary>
        /// <param name="lineSegments"></param>
        /// <param name="Ydir"></param>
        /// <returns>position result double.MaxValue if there is no segment in list</returns>
        public static double WeightedPositionInDir(this List<ISketchSegment> lineSegments, Vector Ydir)
        {
            // Same minimum-projection rule as the LineSegment overload, using the two points from
            // GetPoints of each sketch segment.
            if (lineSegments.Count == 0)
                return double.MaxValue;
            double smallestPoint;
            (Point, Point) points = lineSegments[0].GetPoints();
            
            // Seeded from the first segment's first point so the loop only has to lower it; the
            // first segment is checked again in the loop without effect.
            smallestPoint = points.Item1.ToVector().Dot(Ydir);

            foreach (var seg in lineSegments)
            {
                (Point, Point) pointsOfSegment = seg.GetPoints();
                if (smallestPoint > pointsOfSegment.Item1.ToVector().Dot(Ydir))
                    smallestPoint = pointsOfSegment.Item1.ToVector().Dot(Ydir);

                if (smallestPoint > pointsOfSegment.Item2.ToVector().Dot(Ydir))
                    smallestPoint = pointsOfSegment.Item2.ToVector().Dot(Ydir);
            }
            return smallestPoint;
        }

        /// <summary>
        /// Test if two line are in intesection
        /// </summary>
        /// <param name="lineSegmentA"></param>
        /// <param name="lineSegmentB"></param>
        /// <param name="IntersectionPoint">intersection point</param>
        /// <param name="IgnoreLineWithSameDirection">Line are intersection if parallel and on same xy palne</param>
        /// <returns>True if line is intersection</returns>
        public static bool IntersectionBetweenLine(this LineSegment lineSegmentA, LineSegment lineSegmentB, out Point IntersectionPoint, bool IgnoreLineWithSameDirection = true)
        {
            // The out value is a default Point whenever the method returns false.
            IntersectionPoint = new Point();
            // Segments of length 1e-6 or less have no usable direction, so they never intersect
            // anything here.
            if (lineSegmentA.Length <= Epsilon || lineSegmentB.Length <= Epsilon)
                return false;

            // Computed before the parallel branch, because the general crossing result is still
            // needed when the segments are parallel but share no endpoint.
            Point? calcPoint = Zenledex.Core.Numerics.Intersection.SegmentSegment(lineSegmentA.StartPoint, lineSegmentA.EndPoint, lineSegmentB.StartPoint, lineSegmentB.EndPoint);
            // With the default flag set to true, parallel segments rely solely on SegmentSegment.
            // With false, collinear overlap is detected explicitly through endpoints.
            if (!IgnoreLineWithSameDirection)
            {
                // The absolute value treats opposite directions as parallel too.
                if (System.Math.Abs(lineSegmentA.Direction.Dot(lineSegmentB.Direction)) > (1-Epsilon))
                {
                    // The checks run in a fixed order (A start, B start, A end, B end) and the
                    // first endpoint lying on the other segment is returned. For two overlapping
                    // collinear segments this reports one end of the shared part.
                    if (lineSegmentA.StartPoint.IsPointOnLineSegment(lineSegmentB))
                    {
                        IntersectionPoint = lineSegmentA.StartPoint;
                        return true;
                    }
                    if (lineSegmentB.StartPoint.IsPointOnLineSegment(lineSegmentA))
                    {
                        IntersectionPoint = lineSegmentB.StartPoint;
                        return true;
                    }
                    if (lineSegmentA.EndPoint.IsPointOnLineSegment(lineSegmentB))
                    {
                        IntersectionPoint = lineSegmentA.EndPoint;
                        return true;
                    }
                    if (lineSegmentB.EndPoint.IsPointOnLineSegment(lineSegmentA))
                    {
                        IntersectionPoint = lineSegmentB.EndPoint;
                        return true;
                    }
                }
            }
            // Reached for non-parallel segments, and for parallel ones where no endpoint lies on
            // the other segment within distanceTolerance.
            if (calcPoint != null)
            {
                IntersectionPoint = (Point)calcPoint;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Test if two line are in intesection
        /// </summary>
        /// <param name="lineSegmentA"></param>
        /// <param name="lineSegmentB"></param>
        /// <param name="IntersectionPoint">intersection point</param>
        /// <param name="IgnoreLineWithSameDirection">Line are intersection if parallel and on same xy palne</param>
        /// <returns>True if line is intersection</returns>
        public static bool IntersectionBetweenLine(this ISketchSegment lineSegmentA, ISketchSegment lineSegmentB, out Point IntersectionPoint, bool IgnoreLineWithSameDirection = true)
        {
            (Point, Point) pointsA = lineSegmentA.GetPoints();
            (Point, Point) pointsB = lineSegmentB.GetPoints();
            // Both sketch segments become straight LineSegments between their GetPoints ends
            // before the single-point test runs.
            return IntersectionBetweenLine(new LineSegment(pointsA.Item1, pointsA.Item2), new LineSegment(pointsB.Item1, pointsB.Item2), out IntersectionPoint, IgnoreLineWithSameDirection);
        }

        /// <summary>
        /// Test if two line are in intesection
        /// </summary>
        /// <param name="lineSegmentA"></param>
        /// <param name="lineSegmentB"></param>
        /// <param name="IntersectionPoint">intersection point</param>
        /// <param name="IgnoreLineWithSameDirection">Line are intersection if parallel and on same xy palne</param>
        /// <returns>True if line is intersection</returns>
        public static bool IntersectionBetweenLine(this LineSegment lineSegmentA, LineSegment lineSegmentB, out Point? IntersectionPoint, out Point? IntersectionPoint2, bool IgnoreLineWithSameDirection = true)
        {
            // Both outs stay null on a false result. On a true result at least one of them is set.
            IntersectionPoint = null;
            IntersectionPoint2 = null;
            if (lineSegmentA.Length <= Epsilon || lineSegmentB.Length <= Epsilon)
                return false;

            Point? calcPoint = Zenledex.Core.Numerics.Intersection.SegmentSegment(lineSegmentA.StartPoint, lineSegmentA.EndPoint, lineSegmentB.StartPoint, lineSegmentB.EndPoint);
            if (!IgnoreLineWithSameDirection)
            {
                // In the collinear case, start points are written to IntersectionPoint and end
                // points to IntersectionPoint2. A later match in the same slot replaces an earlier
                // one, so B's start beats A's start and B's end beats A's end.
                if (System.Math.Abs(lineSegmentA.Direction.Dot(lineSegmentB.Direction)) > (1 - Epsilon))
                {
                    // All four endpoint checks run before returning, so both ends of an overlap
                    // can be reported at once.
                    bool intersectionCalculated = false;
                    if (lineSegmentA.StartPoint.IsPointOnLineSegment(lineSegmentB))
                    {
                        IntersectionPoint = lineSegmentA.StartPoint;
                        intersectionCalculated = true;

                    }
                    if (lineSegmentB.StartPoint.IsPointOnLineSegment(lineSegmentA))
                    {
                        IntersectionPoint = lineSegmentB.StartPoint;
                        intersectionCalculated = true;
                    }
                    if (lineSegmentA.EndPoint.IsPointOnLineSegment(lineSegmentB))
                    {
                        IntersectionPoint2 = lineSegmentA.EndPoint;
                        intersectionCalculated = true;
                    }
                    if (lineSegmentB.EndPoint.IsPointOnLineSegment(lineSegmentA))
                    {
                        IntersectionPoint2 = lineSegmentB.EndPoint;
                        intersectionCalculated = true;
                    }
                    // If no endpoint lies on the other segment, the parallel case falls through to
                    // the general result.
                    if (intersectionCalculated)
                        return true;
                }
            }
            if (calcPoint != null)
            {
                // A plain crossing fills only the first out; the second stays null.
                IntersectionPoint = calcPoint;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Test if line segments have a connection with the defined tolerance
        /// </summary>
        /// <param name="lineSegmentA"></param>
        /// <param name="lineSegmentB"></param>
        /// <returns>True if conction exists</returns>
        public static bool ConnectionBetweenSegmentsExists(this LineSegment lineSegmentA, LineSegment lineSegmentB)
        {
            // The first of the four endpoint pairs within 0.01 of each other gives true. Distances
            // are measured in 3D, and nothing else about the segments is compared.
            if (lineSegmentA.StartPoint.DistanceTo(lineSegmentB.StartPoint) <= distanceTolerance)
                return true;
            if (lineSegmentA.StartPoint.DistanceTo(lineSegmentB.EndPoint) <= distanceTolerance)
                return true;
            if (lineSegmentA.EndPoint.DistanceTo(lineSegmentB.StartPoint) <= distanceTolerance)
                return true;
            if (lineSegmentA.EndPoint.DistanceTo(lineSegmentB.EndPoint) <= distanceTolerance)
                return true;
            return false;
        }

        /// <summary>
        /// Test if line segments have a connection with the defined tolerance
        /// </summary>
        /// <param name="lineSegmentA"></param>
        /// <param name="lineSegmentB"></param>
        /// <returns>True if conction exists</returns>
        public static bool ConnectionBetweenSegmentsExists(this ISketchSegment lineSegmentA, ISketchSegment lineSegmentB)
        {
            (Point, Point) pointsA = lineSegmentA.GetPoints();
            (Point, Point) pointsB = lineSegmentB.GetPoints();
            // Both sketch segments are reduced to their GetPoints ends, so only endpoint positions
            // matter.
            return ConnectionBetweenSegmentsExists(new LineSegment(pointsA.Item1, pointsA.Item2), new LineSegment(pointsB.Item1, pointsB.Item2));
        }

        /// <summary>
        /// Same endpoint test as above, but it also reports which pair matched. The order
        /// StartStart, StartEnd, EndStart, EndEnd decides the result when several pairs are within
        /// tolerance, so two identical segments report StartStart. On false, connectionPoint is
        /// None.
        /// </summary>
        public static bool ConnectionBetweenSegmentsExists(this LineSegment lineSegmentA, LineSegment lineSegmentB, out ConnectionPoint connectionPoint)
        {
            connectionPoint = ConnectionPoint.None;
            if (lineSegmentA.StartPoint.DistanceTo(lineSegmentB.StartPoint) <= distanceTolerance)
            {
                connectionPoint = ConnectionPoint.StartStart;
                return true;
            }
            if (lineSegmentA.StartPoint.DistanceTo(lineSegmentB.EndPoint) <= distanceTolerance)
            {
                connectionPoint = ConnectionPoint.StartEnd;
                return true;
            }
            if (lineSegmentA.EndPoint.DistanceTo(lineSegmentB.StartPoint) <= distanceTolerance)
            {
                connectionPoint = ConnectionPoint.EndStart;
                return true;
            }
            if (lineSegmentA.EndPoint.DistanceTo(lineSegmentB.EndPoint) <= distanceTolerance)
            {
                connectionPoint = ConnectionPoint.EndEnd;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Forwards the GetPoints ends of both sketch segments to the LineSegment overload that
        /// reports the connection kind.
        /// </summary>
        public static bool ConnectionBetweenSegmentsExists(this ISketchSegment lineSegmentA, ISketchSegment lineSegmentB, out ConnectionPoint connectionPoint)
        {
            (Point, Point) pointsA = lineSegmentA.GetPoints();
            (Point, Point) pointsB = lineSegmentB.GetPoints();
            return ConnectionBetweenSegmentsExists(new LineSegment(pointsA.Item1, pointsA.Item2), new LineSegment(pointsB.Item1, pointsB.Item2), out connectionPoint);

        }

        /// <summary>
        /// Return the connection point
        /// </summary>
        public enum ConnectionPoint
        {
            /// <summary>
            /// The first word names the end of segment A and the second the end of segment B that
            /// met within distanceTolerance.
            /// </summary>
            StartStart,
            StartEnd,
            EndStart,
            EndEnd,
            /// <summary>
            /// Returned only when no endpoint pair is within tolerance.
            /// </summary>
            None
        }

        /// <summary>
        /// Calculate the distance between two points in the given direction
        /// </summary>
        /// <param name="pointA"></param>
        /// <param name="pointB"></param>
        /// <param name="Direction"></param>
        /// <returns>Absolute distance in direction</returns>
        public static double DistanceInDirection(this Point pointA, Point pointB, Vector Direction)
        {
            // Projects both points onto Direction and takes the absolute difference. For example,
            // A (1,0,0), B (4,2,0) and Direction (1,0,0) give 3. The result equals a true distance
            // only when Direction has unit length.
            return System.Math.Abs(pointA.ToVector().Dot(Direction) - pointB.ToVector().Dot(Direction));
        }

        /// <summary>
        /// Calculate the signed distance from pointA to pointB in the given direction
        /// </summary>
        /// <param name="pointA"></param>
        /// <param name="pointB"></param>
        /// <param name="Direction"></param>
        /// <returns>Signed distance in direction</returns>
        public static double DistanceInDirectionSigned(this Point pointA, Point pointB, Vector Direction)
        {
            // Positive when B lies further along Direction than A. For example, A (4,0,0), B
            // (1,0,0) and Direction (1,0,0) give -3.
            return pointB.ToVector().Dot(Direction) - pointA.ToVector().Dot(Direction);
        }

        /// <summary>
        /// Test if point is in polygon
        /// </summary>
        /// <remarks>
        /// Use ray casting algorithm
        /// </remarks>
        /// <param name="polygon"></param>
        /// <param name="point"></param>
        /// <param name="projectOnPlae"></param>
        /// <returns>True if point is in Polygon</returns>
        public static bool IsPointInPolygon(this Polygon polygon, Point point, bool projectOnPlae = false)
        {
            // The ray starts at the tested point and ends far from the vertex average, in the
            // polygon plane.
            Point mimMaxPoint = GetPolygonMiddlePoint(polygon);
            Vector PolygonPlaneNormal = GetPolygonPlaneNormal(polygon);
            // Crossing the plane normal with the first edge direction gives an in-plane vector
            // perpendicular to that edge, which becomes the ray direction.
            PolygonPlaneNormal = PolygonPlaneNormal.Cross(polygon.Contour.FirstOrDefault().Direction);
            // The end point sits ten times the longest edge length away from the vertex average,
            // which is intended to place it outside the polygon.
            Point randomPoint = mimMaxPoint.Add(PolygonPlaneNormal.Scale(GetLenghtOfLongestLineFromPolygon(polygon) * 10));

            // When requested, the point is first flattened onto the polygon plane through the
            // vertex average, so an off-plane point can still be tested.
            if (projectOnPlae)
            {
                Plane polygonPlane = new Plane(GetPolygonMiddlePoint(polygon), GetPolygonPlaneNormal(polygon));
                point = polygonPlane.ProjectPointOntoPlane(point);
            }

            LineSegment ray = new LineSegment(point, randomPoint);
            int intersectioncount = 0;
            foreach (LineSegment line in polygon.Contour)
            {
                // The flag is passed as true, so an edge parallel to the ray is counted only if
                // SegmentSegment reports a crossing.
                if (IntersectionBetweenLine(line, ray, out Point p, true))
                {
                    intersectioncount++;
                }
            }
            // Even-odd rule: an odd number of edge crossings means the point is inside. For
            // example, one crossing means inside and two mean outside.
            if (intersectioncount % 2 != 0)
                return true;
            return false;
        }

        /// <summary>
        /// Test if circle is in polygon
        /// </summary>
        /// <param name="polygon"></param>
        /// <param name="point"></param>
        /// <param name="radius"></param>
        /// <param name="projectPointOntoPlane">project points onto plane</param>
        /// <returns>True if circle is in Polygon</returns>
        public static bool IsCircleInPolygon(this Polygon polygon, Point point, double radius, bool projectPointOntoPlane = false)
        {
            // The circle is sampled at four points, one radius away along the positive and
            // negative polygon XDir and YDir, not along its whole rim.
            List<Point> circlePoints = new List<Point>()
            {
                point.Add(polygon.XDir.Scale(radius)),
                point - polygon.XDir.Scale(radius),
                point.Add(polygon.YDir.Scale(radius)),
                point - polygon.YDir.Scale(radius)
            };
            foreach (var item in circlePoints)
            {
                // Every sample must pass the even-odd test; the first sample outside returns
                // false.
                if (!IsPointInPolygon(polygon, item, projectPointOntoPlane))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Thins the positions so that no kept point is closer than radius to an earlier kept
        /// point, then keeps only points whose sampled circle lies inside the polygon.
        /// </summary>
        public static List<Point> FilterCirclePositionThatNotFit(this Polygon polygon, List<Point> positions, double radius)
        {
            List<Point> pointsToKeep = new List<Point>();
            // Works on a copy so the caller's list is left unchanged.
            List<Point> refList = (from P in positions select P).ToList();

            // The loop body checks Count itself, so an empty input runs the loop once and returns
            // an empty list.
            do
            {
                List<Point> pointsToRemove = new List<Point>();
                if (refList.Count > 0)
                {
                    // Greedy order: the earliest remaining point always survives, and later points
                    // too close to it are dropped. For example, (0,0,0), (3,0,0), (10,0,0) with
                    // radius 5 keep (0,0,0) and (10,0,0).
                    Point p = refList.First();
                    refList.RemoveAt(0);
                    foreach (Point testpoint in refList)
                    {
                        // The spacing rule compares centre distance to radius, not to the
                        // diameter.
                        if (testpoint.DistanceTo(p) < radius)
                            pointsToRemove.Add(testpoint);
                    }
                    pointsToKeep.Add(p);
                    // Removal happens after the foreach, because changing refList while it is
                    // being enumerated would throw.
                    pointsToRemove.ForEach(point => refList.Remove(point));
                }
            } while (refList.Count > 0);

            // The containment test runs without projection, so the positions are expected to lie
            // in the polygon plane.
            return (from P in pointsToKeep where polygon.IsCircleInPolygon(P, radius) select P).ToList();
        }

        /// <summary>
        /// Test if a polygon intersect with other polygon
        /// </summary>
        /// <param name="poly1"></param>
        /// <param name="poly2"></param>
        /// <returns>True if polygon is intersecting with other polygon</returns>
        public static bool HasPolygonIntersectingLinesWithOtherPolygon(this Polygon poly1, Polygon poly2)
        {
            // Every edge pair is tested until the first crossing. One polygon lying fully inside
            // the other, with no edges crossing, returns false.
            foreach (var line1 in poly1.Contour)
            {
                foreach (var line2 in poly2.Contour)
                {
                    if (IntersectionBetweenLine(line1, line2, out Point p, true))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Find the lengt of the longest line in polygon
        /// </summary>
        /// <param name="polygon"></param>
        /// <returns>lenhgt of the longest line</returns>
        public static double GetLenghtOfLongestLineFromPolygon(this Polygon polygon)
        {
            // An empty contour gives 0, the default of double from FirstOrDefault.
            return (polygon.Contour.Select(L => L.Length)).OrderByDescending(Length => Length).FirstOrDefault();
        }

        /// <summary>
        /// Calculate polygon plane middle point
        /// </summary>
        /// <returns>Middle point</returns>
        public static Point GetPolygonMiddlePoint(this Polygon polygon)
        {
            // Each edge adds both its ends, so in a closed contour every vertex is counted twice
            // and the result equals the plain vertex average.
            var average = new Point();
            foreach (LineSegment line in polygon.Contour)
            {
                average = average.Add(line.StartPoint.ToVector());
                average = average.Add(line.EndPoint.ToVector());
            }
            // The divisor matches the two points added per edge. For example, a square with
            // corners at (0,0), (2,0), (2,2), (0,2) has 4 edges, sums to (8,8) over 8 points and
            // gives (1,1). An empty contour divides 0 by 0, giving NaN.
            double x = average.X / (polygon.Contour.Count * 2);
            double y = average.Y / (polygon.Contour.Count * 2);
            double z = average.Z / (polygon.Contour.Count * 2);
            return new Point(x, y, z);
        }

        /// <summary>
        /// Calculate polygon plane normal
        /// </summary>
        /// <returns>Vector normal to plane</returns>
        public static Vector GetPolygonPlaneNormal(this Polygon polygon)
        {
            Vector result = new Vector();
            // The first edge is the reference; the normal comes from it and the first edge that is
            // not nearly parallel to it.
            Vector firstLine = polygon.Contour.FirstOrDefault().Direction;

            foreach (LineSegment line in polygon.Contour)
            {
                // Edges whose absolute dot with the reference is 0.99 or more are skipped, which
                // also skips the first edge itself.
                if (System.Math.Abs(line.Direction.Dot(firstLine)) < 0.99)
                {
                    // The cross product is normalised, so the sign depends on the contour's
                    // winding order.
                    result = firstLine.Cross(line.Direction);
                    result = result.Normalize();
                    break;
                }
            }
            // If every edge is nearly parallel to the first, the unchanged new Vector() is
            // returned.
            return result;
        }

        public static bool IsPointOnLineSegment(this Point P, LineSegment Line)
        {
            // A point within distanceTolerance of either end counts as on the segment without
            // further checks.
            if (P.DistanceTo(Line.EndPoint) <= distanceTolerance || P.DistanceTo(Line.StartPoint) <= distanceTolerance)
                return true;

            // Unit vector from the segment start to P, used to reject points lying roughly
            // perpendicular to the segment.
            Vector lineDir = P - Line.StartPoint;
            lineDir = lineDir.Normalize();

            // An absolute dot below 0.01 means P lies roughly sideways from the start, so it is
            // rejected even if very close.
            if (System.Math.Abs(lineDir.Dot(Line.Direction)) < distanceTolerance)
                return false;

            double d1 = P.DistanceTo(Line.StartPoint);
            double d2 = P.DistanceTo(Line.EndPoint);
            double d3 = Line.Length;

            // P is on the segment when going via P is hardly longer than the segment. For example,
            // with segment (0,0,0) to (10,0,0) and P (4,0.1,0), d1 + d2 is about 10.002, within
            // 0.01, so it passes. P (5,1,0) gives about 10.198 and fails.
            if (System.Math.Abs(d2 + d1 - d3) <= distanceTolerance)
                return true;
            return false;
        }

        /// <summary>
        /// Same three-stage test as the LineSegment overload, using the two points from GetPoints
        /// and the normalised vector between them as the direction.
        /// </summary>
        public static bool IsPointOnLineSegment(this Point P, ISketchSegment Line)
        {
            var points = Line.GetPoints();
            if (P.DistanceTo(points.Item2) <= distanceTolerance || P.DistanceTo(points.Item1) <= distanceTolerance)
                return true;

            Vector lineDir = P - points.Item1;
            lineDir = lineDir.Normalize();

            if (System.Math.Abs(lineDir.Dot((points.Item2 - points.Item1).Normalize())) < distanceTolerance)
                return false;

            double d1 = P.DistanceTo(points.Item1);
            double d2 = P.DistanceTo(points.Item2);
            double d3 = points.Item1.DistanceTo(points.Item2);

            if (System.Math.Abs(d2 + d1 - d3) <= distanceTolerance)
                return true;
            return false;
        }

        /// <summary>
        /// Returns the line shared by both planes, or null when they are parallel within 1e-5.
        /// </summary>
        public static Line? PlanePlane(this in Plane plane1, in Plane plane2)
        {
            Line? result = null;
            // The cross product of the two normals lies in both planes, so it is used as the
            // direction of the result line.
            Vector crossPoint = plane1.Normal.Cross(plane2.Normal);
            // ortoVector lies in plane 2 and is perpendicular to the result line, so stepping
            // along it from plane2.Point stays in plane 2 and moves toward plane 1.
            Vector ortoVector = plane2.Normal.Cross(crossPoint);
            double angle = plane1.Normal.Dot(ortoVector);
            if (System.Math.Abs(angle) > 0.00001)
            {
                Vector w = plane1.Point - plane2.Point;
                // Solves n1 · (p2 + t·ortoVector − p1) = 0 for t. For example, plane 1 z=0 through
                // the origin and plane 2 x=2 through (2,0,5) give direction (0,1,0), ortoVector
                // (0,0,1) and t = −5, so the line passes through (2,0,0).
                double ni = plane1.Normal.Dot(w) / angle;
                result = new Line(plane2.Point + ni * ortoVector, crossPoint);
            }
            return result;
        }

        /// <summary>
        /// The point is projected onto the plane with PlaneNormal through line.Point, then onto the
        /// plane through line.Point that is perpendicular to the line within it. The result lies on
        /// the line when line.Direction is perpendicular to PlaneNormal.
        /// </summary>
        public static Point ProjectPointOnLine(this Point point, Line line, Vector PlaneNormal)
        {
            // Direction × PlaneNormal is perpendicular to PlaneNormal, so the second projection
            // moves only within the first plane.
            Vector lineDirInPlane = line.Direction.Cross(PlaneNormal).Normalize();
            Plane normalPlane = new Plane(line.Point, PlaneNormal);
            Plane XPlane = new Plane(line.Point, lineDirInPlane);

            Point testPoint = normalPlane.ProjectPointOntoPlane(point);
            testPoint = XPlane.ProjectPointOntoPlane(testPoint);
            return testPoint;
        }

        /// <summary>
        /// Turns the point and direction into an infinite Line and returns what Plane.Intersect
        /// yields for it, a nullable Point.
        /// </summary>
        public static Point? CalcIntersectionPlaneStraight(this Point Point, Vector Direction, Plane plane)
        {
            Line straight = new Line(Point, Direction);
            return plane.Intersect(straight);
        }

        public static bool FindSketchPlane(List<LineSegment> lines, out Plane? plane)
        {
            plane = null;
            // Endpoints shared by consecutive lines are merged by Distinct, which uses Point
            // equality, so only exactly equal points are removed.
            return FindSketchPlane((from L in lines select new List<Point>() { L.StartPoint, L.EndPoint }).SelectMany(x => x).Distinct().ToList(), out plane);
        }

        /// <summary>
        /// Needs at least three points. It picks the point farthest from the first point and then
        /// the first point not collinear with them, and builds the plane through those three.
        /// </summary>
        public static bool FindSketchPlane(this List<Point> points, out Plane? plane)
        {
            plane = null;
            Point? point1 = null, point2 = null, point3 = null;
            if (points.Count > 2)
            {
                // Starts with the first two points and grows the reference segment so that it ends
                // at the point farthest from root.
                LineSegment lineToTest = new LineSegment(points[0], points[1]);
                Point root = points.First();
                foreach (Point item in points)
                {
                    if(item.DistanceTo(root) > lineToTest.Length)
                    {
                        lineToTest = new LineSegment(root, item);
                    }
                }

                foreach (Point testPoint in points)
                {
                    // A point counts as collinear if it lies on the reference segment or on its
                    // mirror through root. Since no point is farther from root than the reference
                    // length, this span covers every collinear point within distanceTolerance.
                    if (!testPoint.IsPointOnLineSegment(lineToTest) && !testPoint.IsPointOnLineSegment(new LineSegment(root, root - (lineToTest.EndPoint - root))))
                    {
                        point1 = lineToTest.StartPoint;
                        point2 = lineToTest.EndPoint;
                        point3 = testPoint;
                        break;
                    }
                }
            }
            // All three points stay null when every point is collinear or there are fewer than
            // three, so the method returns false with plane null.
            if (point1 != null && point2 != null && point3 != null)
            {
                plane = new Plane((Point)point1, (Point)point2, (Point)point3);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Repeats FindSketchPlane's point selection on the distinct endpoints of lines and also
        /// returns the three points used. Those are root, the point farthest from it, and the first
        /// non-collinear point.
        /// </summary>
        public static bool FindSketchPlaneAndPoints(List<LineSegment> lines, out Plane? plane, out Point? point1, out Point? point2, out Point? point3)
        {
            plane = null;
            point1 = null;
            point2 = null;
            point3 = null;

            // Distinct relies on Point equality, so nearly equal endpoints stay as separate
            // entries.
            List<Point> polygonPoints = (from L in lines select new List<Point>() { L.StartPoint, L.EndPoint }).SelectMany(x => x).Distinct().ToList();
            if (polygonPoints.Count > 2)
            {
                LineSegment lineToTest = new LineSegment(polygonPoints[0], polygonPoints[1]);
                Point root = polygonPoints.First();
                foreach (Point item in polygonPoints)
                {
                    if (item.DistanceTo(root) > lineToTest.Length)
                    {
                        lineToTest = new LineSegment(root, item);
                    }
                }

                foreach (Point testPoint in polygonPoints)
                {
                    // The mirrored segment extends the collinear check to the far side of root, as
                    // in FindSketchPlane.
                    if (!testPoint.IsPointOnLineSegment(lineToTest) && !testPoint.IsPointOnLineSegment(new LineSegment(root, root - (lineToTest.EndPoint - root))))
                    {
                        point1 = lineToTest.StartPoint;
                        point2 = lineToTest.EndPoint;
                        point3 = testPoint;
                        break;
                    }
                }
            }
            // On failure all four outs stay null; on success the plane passes through exactly the
            // three reported points.
            if (point1 != null && point2 != null && point3 != null)
            {
                plane = new Plane((Point)point1, (Point)point2, (Point)point3);
                return true;
            }
            return false;
        }

    }
}
