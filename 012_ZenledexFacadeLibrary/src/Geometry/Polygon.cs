/*
 * Builds planar polygons from loose line segments by chaining segments whose endpoints touch,
 * reversing a segment where needed so that each one starts where the previous one ends. The
 * constructors consume the caller's segment list: they seed Contour with one segment, then call
 * FindNextLine or AddNextLine repeatedly, and each of those removes the matched segment from that
 * list. They then set IsClosed when the first and last segments connect, or append a closing
 * segment on request. The direction-aware constructors also fix XDir, YDir and ZDir, which GetArea
 * uses as its in-plane frame. CutWithOtherPolygon and AddPolygons map the contour into scaled
 * integer coordinates for the Clipper library and rebuild Polygon objects from its output through
 * the Ydir/Xdir constructor.
 */
using System.Windows.Media;
using System.Collections.Generic;
using System;
using System.Linq;
using Zenledex.Core.Numerics;
using Zenledex.FacadeLibrary.Math;
using Intersection = Zenledex.FacadeLibrary.Math.Intersection;

namespace Zenledex.FacadeLibrary.Geometry
{
    /// <summary>
    /// Several members rely on Contour being an ordered chain, in which each segment's end meets
    /// the next segment's start: GetArea, CreateAsymmetricalOutline and the index-based walks used
    /// by FindShortestLineSequenzBetweenTwoSegments.
    /// </summary>
    public class Polygon
    {
        /// <summary>
        /// Ordered segments of the outline. readonly fixes only the list reference: the
        /// constructors and ClosePolygon grow the list in place, and AddNextLine may also insert at
        /// index 0.
        /// </summary>
        public readonly List<LineSegment> Contour = new List<LineSegment>();
        /// <summary>
        /// True once the first and last segments of a contour with more than two segments connect,
        /// or after ClosePolygon appended a closing segment. It is a public field, so outside code
        /// can also change it.
        /// </summary>
        public bool IsClosed;
        /// <summary>
        /// In-plane frame, set only by the two direction-aware constructors. GetArea falls back to
        /// GetPlaneFrame when XDir or YDir has zero length.
        /// </summary>
        public readonly Vector XDir;
        public readonly Vector YDir;
        public readonly Vector ZDir;
        /// <summary>
        /// Chains forward only from lines[startIndex]. FindNextLine accepts a segment only at the
        /// current tail's end point, so segments attached before the seed are never reached.
        /// Chained segments are removed from the caller's list, and the unused ones stay there.
        /// When startIndex is not below lines.Count, nothing happens and the polygon is empty and
        /// open.
        /// </summary>
        public Polygon(ref List<LineSegment> lines, bool forceClose = false, int startIndex = 0)
        {
            IsClosed = false;

            if (lines.Count > startIndex)
            {
                LineSegment currentelement = lines[startIndex];
                Contour.Add(currentelement);
                lines.RemoveAt(startIndex);



                // Each pass extends from the segment just added, which may be a reversed copy, so
                // the chain stays head-to-tail.
                while (FindNextLine(currentelement, ref lines, out LineSegment nextelement))
                {
                    currentelement = nextelement;
                   
                    Contour.Add(currentelement);
                }
                // With only two chained segments, the first and last always touch at their shared
                // joint. The count guard keeps such a pair from being marked closed.
                if (Contour.Count > 2)
                {
                    if (Intersection.ConnectionBetweenSegmentsExists(Contour.FirstOrDefault(), Contour.LastOrDefault()))
                    {
                        IsClosed = true;
                    }
                }
                // Example: an open chain A→B, B→C gains C→A and becomes a closed three-segment
                // contour. With a single segment nothing is added and IsClosed stays false.
                if (forceClose && !IsClosed)
                {
                    ClosePolygon();

                    
                }
                
            }
        }
        /// <summary>
        /// Seeds the contour with a segment that is not parallel to Ydir, derives ZDir and XDir
        /// from it, then grows the chain at both ends with AddNextLine. startIndex is only compared
        /// with lines.Count, and the search always starts at index 0. Example: Ydir (0,1,0) and a
        /// seed along (1,0,0) give ZDir = Ydir × (1,0,0) = (0,0,−1), and XDir = ZDir × Ydir =
        /// (1,0,0), so XDir follows the seed.
        /// </summary>
        public Polygon(ref List<LineSegment> lines, Vector Ydir, bool forceClose = false, int startIndex = 0)
        {
            YDir = Ydir;
            IsClosed = false;

            if (lines.Count > startIndex)
            {
                Vector Zdir = Vector.Zero;
                bool ZdirIsDetected = false;

                // First pass keeps, unchanged, the first segment whose dot product with Ydir is at
                // least 0 and below 0.999, so it does not point against Ydir. Removing at i inside
                // the loop works because the loop breaks at once.
                for (int i = 0; i < lines.Count; i++)
                {
                    if (lines[i].Direction.Dot(Ydir) < 0.999)
                    {
                        if (lines[i].Direction.Dot(Ydir) >= 0)
                        {
                            Zdir = Ydir.Cross(lines[i].Direction);
                            Zdir = Zdir.Normalize();

                            Contour.Add(lines[i]);

                            lines.RemoveAt(i);
                            ZdirIsDetected = true;
                            break;

                        }
                    }
                }

                // Runs only when every segment is nearly along Ydir or points against it. It takes
                // the first segment within (−0.999, 0.999) and stores it reversed, so the seed
                // again has a non-negative component along Ydir. Crossing Ydir with the negated
                // direction gives the same ZDir as the reversed seed would. If neither pass finds
                // a segment, Contour stays empty and Zdir stays Vector.Zero.
                if (!ZdirIsDetected)
                {
                    for (int i = 0; i < lines.Count; i++)
                    {
                        if (lines[i].Direction.Dot(Ydir) < 0.999)
                        {

                            if (lines[i].Direction.Dot(Ydir) > -0.999)
                            {
                                Zdir = Ydir.Cross(lines[i].Direction * -1);
                                Zdir = Zdir.Normalize();

                                LineSegment SegmentToAdd = new LineSegment(lines[i].EndPoint, lines[i].StartPoint);
                                Contour.Add(SegmentToAdd);
                                lines.RemoveAt(i);

                                break;

                            }
                        }
                    }

                }

                ZDir = Zdir;
                XDir = Zdir.Cross(Ydir);
                XDir = XDir.Normalize();

                // Each successful AddNextLine call attaches one segment. The counter ends the loop
                // after 201 successful calls even if segments remain in lines.
                int loopcounter = 0;

          

                while (AddNextLine(ref Contour, ref lines))
                {

                    if (loopcounter >= 200)
                    {
                        break;
                    }
                    loopcounter++;
                }
                // Same closure rule as the first constructor, applied after the chain has grown at
                // both ends.
                if (Contour.Count > 2)
                {
                    if (Intersection.ConnectionBetweenSegmentsExists(Contour.FirstOrDefault(), Contour.LastOrDefault()))
                    {
                        IsClosed = true;
                    }
                }

                if (forceClose && !IsClosed)
                {
                    ClosePolygon(); 
                  
                }	
            }
            
        }
        /// <summary>
        /// Takes Ydir and Xdir as given and sets ZDir = Ydir × Xdir, which keeps the cross-product
        /// order of the other direction-aware constructor. It orients the seed against a middle
        /// point of the whole segment set, then grows the chain with AddNextLine. Both branches of
        /// the seed loop break, so only lines[0] is ever examined.
        /// </summary>
        public Polygon(ref List<LineSegment> lines, Vector Ydir, Vector Xdir ,bool forceClose = false, int startIndex = 0)
        {
            // The single-argument constructor removes every segment it chains from the list it
            // receives. Handing it a copy keeps the caller's lines intact for the chaining below.
            var Cleaned = new List<LineSegment>();
            foreach(var item in lines)
            {
                Cleaned.Add(new LineSegment(item.StartPoint,item.EndPoint));
            }
            var tmp = new Polygon (Cleaned);
            YDir = Ydir;
            XDir = Xdir;
            ZDir = YDir.Cross(XDir);
            IsClosed = false;

            // Count taken before any removal; it caps the AddNextLine loop further down.
            var Counter = lines.Count;
            // MidPoint comes from Intersection.GetPolygonMiddlePoint on the chained copy. It
            // serves only as the reference point for orienting the seed.
            Point MidPoint = Intersection.GetPolygonMiddlePoint(tmp);
            
            if (lines.Count > startIndex)
            {
                for (int i = 0; i < lines.Count; i++)
                {
                    // Keeps the seed when it turns negatively about ZDir as seen from MidPoint,
                    // otherwise stores it reversed. Example: ZDir (0,0,1), MidPoint at the origin,
                    // seed (1,0,0)→(0,1,0): the cross product is (0,0,1), dot 1, so the seed is
                    // reversed to (0,1,0)→(1,0,0), which gives −1. A seed through MidPoint gives 0
                    // and is reversed too.
                    if (ZDir.Dot((lines[i].StartPoint - MidPoint).Cross(lines[i].EndPoint - MidPoint)) < 0)
                    {
                        Contour.Add(lines[i]);

                        lines.RemoveAt(i);
                        break;

                    }
                    else
                    {
                        LineSegment SegmentToAdd = new LineSegment(lines[i].EndPoint, lines[i].StartPoint);
                        Contour.Add(SegmentToAdd);
                        lines.RemoveAt(i);
                        break;

                    }
                }

                int loopcounter = 0;

                while (AddNextLine(ref Contour, ref lines))
                {

                    if (loopcounter >= Counter)
                    {
                        break;
                    }
                    loopcounter++;
                }

                if (Contour.Count > 2)
                {
                    if (Intersection.ConnectionBetweenSegmentsExists(Contour.FirstOrDefault(), Contour.LastOrDefault()))
                    {
                        IsClosed = true;
                    }
                }

                if (forceClose && !IsClosed)
                {
                    ClosePolygon();


                }
            }

        }
        /// <summary>
        /// Forward-only chaining from lines[0], like the first constructor but with no forced
        /// closure and no direction frame. The list is not passed by ref, yet it still loses every
        /// chained segment, because RemoveAt and FindNextLine act on the caller's own List object.
        /// </summary>
        public Polygon(List<LineSegment> lines)
        {

            if (lines.Count > 0)
            {
                LineSegment currentelement = lines[0];
                Contour.Add(currentelement);
                lines.RemoveAt(0);
                while (FindNextLine(currentelement, ref lines, out LineSegment nextelement))
                {
                    currentelement = nextelement;
                    Contour.Add(currentelement);
                }
                if (Contour.Count > 2)
                {
                    if (Intersection.ConnectionBetweenSegmentsExists(Contour.FirstOrDefault(), Contour.LastOrDefault()))
                    {
                        IsClosed = true;
                    }
                }
            }
        }
        /// <summary>
        /// Appends one segment from the last segment's end to the first segment's start. One
        /// segment or none leaves the contour open.
        /// </summary>
        void ClosePolygon()
        {

            if (Contour.Count > 1)
            {
                LineSegment start = Contour.FirstOrDefault();
                LineSegment end = Contour.LastOrDefault();
                LineSegment Final = new LineSegment(end.EndPoint, start.StartPoint);
                Contour.Add(Final);
                IsClosed = true;
            }
            else
            {
                IsClosed = false;
            }
        }

        /// <summary>
        /// Intersects StartLine and Endline with the contour, and both must hit or the result is
        /// empty. Each line's hit segments are paired by index: the same segment gives a
        /// one-element list, different segments give the shorter contour path between them, and
        /// extra hits on one side stand alone.
        /// </summary>
        public List<List<LineSegment>> FindIntersectionSegmentSequence(LineSegment StartLine, LineSegment Endline, Vector XDir, Vector YDir)
        {

            List<List<LineSegment>> SegmentSquence = new List<List<LineSegment>>();
            List<Point> Switchintersections;
            List<LineSegment> SwitchStartLine;

            List<Point> Switchintersections2;
            List<LineSegment> SwitchEndLine;

            if (Intersection.IntersectionLineWithPolygon(this, StartLine, out Switchintersections, out SwitchStartLine, true)) 
            {
                if (Intersection.IntersectionLineWithPolygon(this, Endline, out Switchintersections2, out SwitchEndLine, true))
                {
                    // Both hit lists are sorted by the same key, their weighted position along
                    // YDir, so index i pairs hits of the two lines that hold the same rank along
                    // YDir.
                    SwitchStartLine = SwitchStartLine.OrderBy(S => S.GetWeightedPositionInDirection(YDir)).ToList();
                    SwitchEndLine = SwitchEndLine.OrderBy(S => S.GetWeightedPositionInDirection(YDir)).ToList();

                    // The loop bound comes from the intersection point counts, while the guards
                    // below test the segment list counts. An index beyond both segment lists adds
                    // nothing.
                    int heighestcount = Switchintersections.Count > Switchintersections2.Count ? Switchintersections.Count : Switchintersections2.Count;

                    for (int i = 0; i < heighestcount; i++)
                    {
                        if (SwitchStartLine.Count >= i + 1 && SwitchEndLine.Count >= i + 1)
                        {
                            //Wenn StartLine und EndLine in einem Allt sind
                            if (SwitchStartLine[i] == SwitchEndLine[i])
                            {
                                SegmentSquence.Add(new List<LineSegment> { SwitchStartLine[i] });
                            }
                            else
                            {
                                SegmentSquence.Add(FindShortestLineSequenzBetweenTwoSegments(SwitchStartLine[i], SwitchEndLine[i]));
                            }
                        }
                        else if (SwitchStartLine.Count >= i + 1)
                        {
                            SegmentSquence.Add(new List<LineSegment> { SwitchStartLine[i] });
                        }
                        else if (SwitchEndLine.Count >= i + 1)
                        {
                            SegmentSquence.Add(new List<LineSegment> { SwitchEndLine[i] });
                        }
                    }

                }
            }

            return SegmentSquence;
        }

        /// <summary>
        /// Looks for a segment that continues the chain at start's end point. Only the EndStart and
        /// EndEnd connection kinds end the search; EndEnd returns a reversed copy so the result
        /// still begins at the joint. StartStart and StartEnd matches set nextelement but leave
        /// ElementFound false, so the scan continues. On a false return, nextelement may therefore
        /// hold such a candidate, and only the return value counts.
        /// </summary>
        bool FindNextLine(LineSegment start, ref List<LineSegment> lines, out LineSegment nextelement)
        {
            LineSegment ToDelete = null;
            nextelement = null;
            bool ElementFound = false;
            foreach (LineSegment elemnt in lines)
            {
                if (Intersection.ConnectionBetweenSegmentsExists(start, elemnt, out Intersection.ConnectionPoint ConnectionPoint))
                {
                    switch (ConnectionPoint)
                    {
                        case Intersection.ConnectionPoint.EndStart:
                            nextelement = elemnt;
                            ToDelete = elemnt;
                            ElementFound = true;
                            break;
                        case Intersection.ConnectionPoint.EndEnd:
                            nextelement = new LineSegment(elemnt.EndPoint, elemnt.StartPoint);
                            ToDelete = elemnt;
                            ElementFound = true;
                            break;
                        case Intersection.ConnectionPoint.StartStart:
                            nextelement = new LineSegment(elemnt.EndPoint, elemnt.StartPoint);
                            ToDelete = elemnt;
                            ElementFound = false;
                            break;
                        case Intersection.ConnectionPoint.StartEnd:
                            nextelement = new LineSegment(elemnt.StartPoint, elemnt.EndPoint);
                            ToDelete = elemnt;
                            ElementFound = false;
                            break;

                        case Intersection.ConnectionPoint.None:
                        default:
                            break;
                    }
                    if (ElementFound)
                    {
                        break;
                    }

                }

            }
            // The original object, not the reversed copy, is removed. Removal waits until after
            // the foreach, since changing a List while enumerating it throws
            // InvalidOperationException.
            if (ElementFound)
            {
                lines.Remove(ToDelete);
            }
            return ElementFound;

        }
        /// <summary>
        /// Attaches one unused segment per call and reports whether it did. Contour here is the
        /// parameter, which the constructors pass as the field itself. Every contour segment, in
        /// order, is tested against every unused one, and the first connection wins. End matches
        /// append, with EndEnd reversed so it starts at the joint. Start matches insert at index 0,
        /// with StartStart reversed so it ends at the joint. This follows the match kind, not the
        /// matched segment's position in the list.
        /// </summary>
        bool AddNextLine(ref List<LineSegment> Contour, ref List<LineSegment> UnusedLines)
        {
            bool SegmentFound = false;
            LineSegment RemoveElement = null;
            LineSegment SegmentNext = null;
            bool insertInfront = false;
            foreach (LineSegment tmp in Contour)
            {
                // The inner break leaves only the inner loop; this check stops the outer loop on
                // its next pass.
                if (SegmentFound)
                {
                    break;
                }
                foreach (LineSegment Open in UnusedLines)
                {
                    if (Intersection.ConnectionBetweenSegmentsExists(tmp, Open, out Intersection.ConnectionPoint ConnectionPoint))
                    {
                        switch (ConnectionPoint)
                        {
                            case Intersection.ConnectionPoint.None:
                                break;
                            case Intersection.ConnectionPoint.EndStart:
                                SegmentNext = Open;
                                RemoveElement = Open;
                                SegmentFound = true;
                                break;
                            case Intersection.ConnectionPoint.EndEnd:
                                SegmentNext = new LineSegment(Open.EndPoint, Open.StartPoint);
                                RemoveElement = Open;
                                SegmentFound = true;
                                break;
                            case Intersection.ConnectionPoint.StartStart:
                                SegmentNext = new LineSegment(Open.EndPoint, Open.StartPoint);
                                RemoveElement = Open;
                                insertInfront = true;
                                SegmentFound = true;

                                break;
                            case Intersection.ConnectionPoint.StartEnd:
                                SegmentNext = new LineSegment(Open.StartPoint, Open.EndPoint);
                                RemoveElement = Open;
                                insertInfront = true;
                                SegmentFound = true;
                                break;
                            default:
                                break;

                        }
                        if (SegmentFound)
                        {
                            break;
                        }
                    }
                }
            }
            // Both lists are modified only after the loops, since changing either during foreach
            // would throw.
            if (SegmentFound)
            {
                if (insertInfront)
                {
                    Contour.Insert(0, SegmentNext);
                }
                else
                {
                    Contour.Add(SegmentNext);
                }

            }
            if (RemoveElement != null)
            {
                UnusedLines.Remove(RemoveElement);
            }
            return SegmentFound;
        }
        /// <summary>
        /// For each cutting line, builds the part of it that lies across the polygon. Returns true
        /// if any line touched the contour at all, whether or not a cut survives the filter. Two or
        /// more distinct intersection points give a segment from the first point to the point
        /// farthest from it. One point, or several coinciding ones, is joined to whichever endpoint
        /// of the line lies inside. With no point, the whole line is kept only if both endpoints
        /// are inside.
        /// </summary>
        public bool FindCutsInPolygon(List<LineSegment> lines, out List<LineSegment> Cuts)
        {
            bool Intersections = false;

            List<LineSegment> TmpDivisions = new List<LineSegment>();

            foreach (LineSegment KickoutCuttinLine in lines)
            {
                List<Point> IntersectionPoints = new List<Point>();
                foreach (LineSegment EndPolyLine in Contour)
                {
                    if (Intersection.IntersectionBetweenLine(EndPolyLine, KickoutCuttinLine, out Point intersection, true))
                    {
                        IntersectionPoints.Add(intersection);
                        Intersections = true;
                    }
                }

                // Example: points at x = 1, 4, 2 give start 1 and an initial end 4 at length 3.
                // Point 2 is only 1 away, so the cut is 1→4.
                if (IntersectionPoints.Count > 1 && !PointsAreTheSame(IntersectionPoints))
                {
                    Point StartDivisionPoint = IntersectionPoints[0];
                    Point EndDivisionPoint = IntersectionPoints[1];
                    double divisionLengt = StartDivisionPoint.DistanceTo(EndDivisionPoint);
                    foreach (Point tmpPoint in IntersectionPoints)
                    {
                        double tmpDivisionLength = tmpPoint.DistanceTo(StartDivisionPoint);
                        if (tmpDivisionLength > divisionLengt)
                        {
                            divisionLengt = tmpDivisionLength;
                            EndDivisionPoint = tmpPoint;
                        }
                    }
                    TmpDivisions.Add(new LineSegment(StartDivisionPoint, EndDivisionPoint));
                }

                else if (IntersectionPoints.Count == 1 || PointsAreTheSame(IntersectionPoints) && IntersectionPoints.Count > 1)
                {
                    // Reached with exactly one point or several within 0.001 of each other,
                    // because && binds tighter than || in the condition. If neither endpoint is
                    // inside, no cut is added.
                    if (Intersection.IsPointInPolygon(this, KickoutCuttinLine.StartPoint, false))
                    {
                        TmpDivisions.Add(new LineSegment(KickoutCuttinLine.StartPoint, IntersectionPoints[0]));
                    }

                    else if (Intersection.IsPointInPolygon(this, KickoutCuttinLine.EndPoint, false))
                    {
                        TmpDivisions.Add(new LineSegment(KickoutCuttinLine.EndPoint, IntersectionPoints[0]));
                    }

                }

                else if (Intersection.IsPointInPolygon(this, KickoutCuttinLine.StartPoint, false) && Intersection.IsPointInPolygon(this, KickoutCuttinLine.EndPoint, false))
                {
                    // Reached only with no intersection points: PointsAreTheSame is true for an
                    // empty list, but the previous branch also needs more than one point.
                    TmpDivisions.Add(new LineSegment(KickoutCuttinLine.StartPoint, KickoutCuttinLine.EndPoint));
                }

            }
            // Drops cuts whose two endpoints lie on one and the same contour segment, that is,
            // cuts running along an edge rather than across the polygon.
            Cuts = new List<LineSegment>();
            foreach (LineSegment Cut in TmpDivisions)
            {
                bool isOnPolygon = false;
                foreach (LineSegment PolysegmentTest in Contour)
                {
                    if (Intersection.IsPointOnLineSegment(Cut.StartPoint, PolysegmentTest) && Intersection.IsPointOnLineSegment(Cut.EndPoint, PolysegmentTest))
                    {
                        isOnPolygon = true;
                        break;
                    }
                }
                if (!isOnPolygon)
                {
                    Cuts.Add(Cut);
                }
            }

            return Intersections;
        }

        /// <summary>
        /// True for zero or one point; otherwise true only when every point lies within 0.001 of
        /// the first. Example: (0,0), (0.0005,0) and (0,0.0009) count as the same, but adding
        /// (0,0.002) does not. Only distances to the first point are measured, so two accepted
        /// points can be up to 0.002 apart.
        /// </summary>
        bool PointsAreTheSame(List<Point> points)
        {
            bool IsTheSame = true;
            if (points.Count > 1)
            {
                Point comPoint = points[0];
                double dis = 0;
                foreach (Point cpoint in points)
                {
                    double cdistance = comPoint.DistanceTo(cpoint);
                    if (cdistance > dis)
                    {
                        dis = cdistance;
                    }
                }
                if (dis > 0.001)
                {
                    IsTheSame = false;
                }
            }
            return IsTheSame;
        }
        /// <summary>
        /// Shifts every edge sideways by an amount chosen per axis and sign, then rebuilds the
        /// corners by intersecting neighbouring shifted edges as infinite lines. It returns a new
        /// Polygon built with Ydir and Xdir. The input contour must be an ordered chain, because
        /// corners come from consecutive index pairs, with the last edge paired with the first.
        /// </summary>
        public static Polygon CreateAsymmetricalOutline(Polygon polygon, Vector Ydir, Vector Xdir, double PosXOffset, double NegXOffset, double PosYOffset, double NegYOffset)
        {
            Vector zdir = Xdir.Cross(Ydir);
            List<LineSegment> contour = new List<LineSegment>();
            foreach (LineSegment linesegment in polygon.Contour)
            {
                // orientation is the edge direction turned 90° about zdir = Xdir × Ydir; its X and
                // Y components choose and weight the offsets. Example with Xdir (1,0,0) and Ydir
                // (0,1,0): an edge along +X gets (0,1,0) and moves PosYOffset along +Y. An edge
                // along −X moves NegYOffset along −Y, and an edge along +Y gets (−1,0,0) and moves
                // NegXOffset along −X.
                Vector orientation = zdir.Cross(linesegment.Direction);

                double XDot = orientation.Dot(Xdir);
                double YDot = orientation.Dot(Ydir);

                double DirectionalScaleX = 0;
                double DirectionalScaleY = 0;

                if (XDot < 0)
                {
                    DirectionalScaleX = XDot * NegXOffset;
                }
                if (XDot > 0)
                {
                    DirectionalScaleX = XDot * PosXOffset;
                }

                if (YDot < 0)
                {
                    DirectionalScaleY = YDot * NegYOffset;
                }
                if (YDot > 0)
                {
                    DirectionalScaleY = YDot * PosYOffset;
                }

                // Both endpoints move by the same vector, so each edge keeps its direction and
                // length until the corners are rebuilt below.
                Point startpoint = linesegment.StartPoint + Xdir.Scale(DirectionalScaleX) + Ydir.Scale(DirectionalScaleY);
                Point endpoint = linesegment.EndPoint + Xdir.Scale(DirectionalScaleX) + Ydir.Scale(DirectionalScaleY);
                contour.Add(new LineSegment(startpoint, endpoint));
            }




            // Corner i is where shifted edge i meets shifted edge i+1. A pair for which LineLine
            // returns null contributes no corner, and the corners on either side of it are then
            // joined directly.
            List<Point> AditionalPoints = new List<Point>();
            for (int i = 0; i < contour.Count; i++)
            {
                Line line = new Line(contour[i].StartPoint, contour[i].EndPoint);
                Line nextline = 
                    i == contour.Count - 1 ?
                    new Line(contour[0].StartPoint, contour[0].EndPoint) :
                    new Line(contour[i+1].StartPoint, contour[i+1].EndPoint);
               
                Point? IntersectionPoint = Core.Numerics.Intersection.LineLine(ref line, ref nextline);
                if (IntersectionPoint.HasValue)
                {
                    AditionalPoints.Add(IntersectionPoint.Value);
                }
            }



            // The shifted edges are replaced by a closed loop through the corners. Corner i ends
            // edge i, so new edge i runs along old edge i+1.
            contour.Clear();
            for (int i = 0; i < AditionalPoints.Count; i++)
            {
                if (i != AditionalPoints.Count - 1)
                {
                    contour.Add(new LineSegment(AditionalPoints[i], AditionalPoints[i + 1]));
                }
                else
                {
                    contour.Add(new LineSegment(AditionalPoints[i], AditionalPoints[0]));
                }
            }
            return new Polygon(ref contour, Ydir, Xdir);
        }
        /// <summary>
        /// Walks from Start in increasing index order ("Clockwise") and in decreasing index order
        /// until End is met, each walk capped near Contour.Count steps. It returns the walk with
        /// the smaller summed length; a tie returns the decreasing-order walk. Both lists begin
        /// with Start, whose length is not counted, and end with End, whose length is. Example:
        /// edge lengths 1, 2, 3, 4 at indices 0–3, Start 0 and End 2: forward gives 2+3 = 5,
        /// backward gives 4+3 = 7, so [0,1,2] is returned.
        /// </summary>
        public List<LineSegment> FindShortestLineSequenzBetweenTwoSegments(LineSegment Start, LineSegment End)
        {
            List<LineSegment> Finalresult = new List<LineSegment>();
            List<LineSegment> Clockwise = new List<LineSegment>();
            List<LineSegment> CounterClockWise = new List<LineSegment>();
            Clockwise.Add(Start);
            CounterClockWise.Add(Start);

            //Segmentsuche in Uhrzeigerrichtung
            int Safe01 = 0;
            double DistanceToEnd = 0;
            while (Clockwise[Clockwise.Count - 1] != End)
            {
                Clockwise.Add(GetNextLineSegementClockwise(Clockwise[Clockwise.Count - 1]));
                if (Safe01 > this.Contour.Count)
                {
                    break;
                }
                else
                {
                    Safe01++;
                }
                DistanceToEnd = DistanceToEnd + Clockwise.Last().Length;
            }

            //Segmentsuche gegen Urhzeigersinn
            int Safe02 = 0;
            double DistanceToEndCounterClockWise = 0;
            while (CounterClockWise[CounterClockWise.Count - 1] != End)
            {
                CounterClockWise.Add(GetNextLineSegmentCounterClockwise(CounterClockWise[CounterClockWise.Count - 1]));
                if (Safe02 > this.Contour.Count)
                {
                    break;
                }
                else
                {
                    Safe02++;
                }
                DistanceToEndCounterClockWise = DistanceToEndCounterClockWise + CounterClockWise.Last().Length;
            }

            Finalresult = DistanceToEnd < DistanceToEndCounterClockWise ? Clockwise : CounterClockWise;
            return Finalresult;
        }
        /// <summary>
        /// Finds Start's index with LineSegment's == operator and returns the next entry, wrapping
        /// from the last entry to index 0. Start is expected to be in Contour.
        /// </summary>
        private LineSegment GetNextLineSegementClockwise(LineSegment Start)
        {
            int i = 0;
            foreach (var item in Contour)
            {
                if (item == Start)
                {
                    break;
                }
                i++;
            }
            if (i + 1 == Contour.Count)
            {
                return Contour[0];
            }
            else
            {
                return Contour[i + 1];
            }

        }

        /// <summary>
        /// Mirror of the forward step: returns the entry before Start, wrapping from index 0 to the
        /// last entry. Start is expected to be in Contour.
        /// </summary>
        private LineSegment GetNextLineSegmentCounterClockwise(LineSegment Start)
        {
            int i = 0;
            foreach (var item in Contour)
            {
                if (item == Start)
                {
                    break;
                }
                i++;
            }
            if (i == 0)
            {
                return Contour[Contour.Count - 1];
            }
            else
            {
                return Contour[i - 1];
            }
        }
        /// <summary>
        /// Averages the distinct segment endpoints, as judged by Point's equality, so each joint
        /// shared by two chained segments counts once. Example: the square (0,0), (1,0), (1,1),
        /// (0,1) lists eight endpoints but four distinct ones, giving (0.5,0.5).
        /// </summary>
        public Point CalculateMiddlePoint()
        {
            List<Point> points = Contour.SelectMany(line => new List<Point> { line.StartPoint, line.EndPoint }).Distinct().ToList();
            int length = points.Count;
            Point initPoint = Point.Zero;
            return points.Aggregate(initPoint, (result, element) => result + element.ToVector()).Scale(1.0 / length);
        }
        /// <summary>
        /// Runs a Clipper operation (difference by default) of this contour against each given
        /// polygon in turn, in the plane through the first contour point with normal ZDir. Every
        /// output path becomes a new Polygon. Each clip polygon acts on the original subject alone,
        /// and the outputs are concatenated rather than combined. Null entries are skipped, and an
        /// empty contour returns an empty list.
        /// </summary>
        public List<Polygon> CutWithOtherPolygon(List<Polygon> polygons, Vector XDir, Vector YDir, Vector ZDir, ClipType clipType = ClipType.ctDifference, PolyFillType filltype = PolyFillType.pftEvenOdd)
        {
            // Clipper works on integer coordinates, here 1e6 per model unit, with truncation
            // toward zero. Example: 0.1234567 becomes 123456 and maps back to 0.123456.
            double digits = 1000000;

            List<IntPoint> PolyA = new List<IntPoint>();
            List<List<IntPoint>> PolyB = new List<List<IntPoint>>();
            if (Contour.Count == 0)
            {
                return new List<Polygon>();
            }
            // X and Y below are dot products with XDir and YDir. Shapes keep their proportions
            // only when these are perpendicular unit vectors lying in this plane.
            Plane ebenz = new Plane(Contour.First().StartPoint, ZDir);

            foreach (LineSegment elemnt in Contour)
            {
                Point start = ebenz.ProjectPointOntoPlane(elemnt.StartPoint);
                Point end = ebenz.ProjectPointOntoPlane(elemnt.EndPoint);
                // Both endpoints of every segment are pushed, so in a chained contour each joint
                // appears twice in a row in the path.
                PolyA.Add(new IntPoint((long)(start.ToVector().Dot(XDir) * digits), (long)(start.ToVector().Dot(YDir) * digits)));
                PolyA.Add(new IntPoint((long)(end.ToVector().Dot(XDir) * digits), (long)(end.ToVector().Dot(YDir) * digits)));
            }

            foreach (Polygon tmp in polygons.Where(p => p != null))
            {
                List<IntPoint> hole = new List<IntPoint>();
                foreach (LineSegment segment in tmp.Contour)
                {
                    Point start = ebenz.ProjectPointOntoPlane(segment.StartPoint);
                    Point end = ebenz.ProjectPointOntoPlane(segment.EndPoint);
                    hole.Add(new IntPoint((long)(start.ToVector().Dot(XDir) * digits), (long)(start.ToVector().Dot(YDir) * digits)));
                    hole.Add(new IntPoint((long)(end.ToVector().Dot(XDir) * digits), (long)(end.ToVector().Dot(YDir) * digits)));
                }
                PolyB.Add(hole);
            }
            List<List<IntPoint>> result = new List<List<IntPoint>>();

            foreach (List<IntPoint> intersection in PolyB)
            {
                List<List<IntPoint>> TmpResult = new List<List<IntPoint>>();
                // A fresh Clipper per clip polygon keeps earlier paths out of each run.
                // StrictlySimple asks Clipper for outputs without self-touching vertices, and
                // filltype applies to both subject and clip.
                Clipper clip = new Clipper(0);
                clip.StrictlySimple = true;
                clip.AddPath(PolyA, PolyType.ptSubject, true);
                clip.AddPath(intersection, PolyType.ptClip, true);


                clip.Execute(clipType, TmpResult, filltype, filltype);


                result = result.Concat(TmpResult).ToList();

            }

            List<Polygon> finalpolygons = new List<Polygon>();
            // CleanPolygons with distance 1.415, about 1.4e-6 model units at this scale, removes
            // vertices that lie that close to neighbouring ones or that join nearly collinear
            // edges.
            result = Clipper.CleanPolygons(result, 1.415);

            foreach (List<IntPoint> tmpPolygon in result)
            {

                List<LineSegment> contour = new List<LineSegment>();
                // Clipper returns closed paths without repeating the start point, so the last
                // vertex is joined back to the first.
                for (int i = 0; i < tmpPolygon.Count; i++)
                {
                    if (i == tmpPolygon.Count - 1)
                    {
                        Point P01 = new Point();
                        P01 += XDir.Scale(tmpPolygon[i].X / digits);
                        P01 += YDir.Scale(tmpPolygon[i].Y / digits);
                        // The in-plane coordinates rebuild a point as XDir·x + YDir·y from the
                        // origin. Projecting onto ebenz restores the plane's offset along its
                        // normal, which those two coordinates do not carry.
                        P01 = ebenz.ProjectPointOntoPlane(P01);

                        Point P02 = new Point();
                        P02 += XDir.Scale(tmpPolygon[0].X / digits);
                        P02 += YDir.Scale(tmpPolygon[0].Y / digits);
                        P02 = ebenz.ProjectPointOntoPlane(P02);

                        contour.Add(new LineSegment(P01, P02));
                    }
                    else
                    {
                        Point P01 = new Point();
                        P01 += XDir.Scale(tmpPolygon[i].X / digits);
                        P01 += YDir.Scale(tmpPolygon[i].Y / digits);
                        P01 = ebenz.ProjectPointOntoPlane(P01);

                        Point P02 = new Point();
                        P02 += XDir.Scale(tmpPolygon[i + 1].X / digits);
                        P02 += YDir.Scale(tmpPolygon[i + 1].Y / digits);
                        P02 = ebenz.ProjectPointOntoPlane(P02);
                        contour.Add(new LineSegment(P01, P02));
                    }
                }
                // The Ydir/Xdir constructor re-chains these segments, orients the seed against
                // their middle point, and empties contour.
                finalpolygons.Add(new Polygon(ref contour, YDir, XDir));
            }

            return finalpolygons;
        }
        /// <summary>
        /// Unions this contour with every non-null given polygon in one Clipper run, then converts
        /// the output paths back the same way CutWithOtherPolygon does. Overlapping inputs can
        /// merge into one path, and every output path, including any hole path Clipper returns,
        /// becomes its own Polygon. An empty contour returns an empty list.
        /// </summary>
        public List<Polygon> AddPolygons(List<Polygon> polygons, Vector XDir, Vector YDir, Vector ZDir)
        {
            double digits = 1000000;

            List<IntPoint> PolyA = new List<IntPoint>();
            List<List<IntPoint>> PolyB = new List<List<IntPoint>>();
            if (Contour.Count == 0)
            {
                return new List<Polygon>();
            }
            Plane ebenz = new Plane(Contour.First().StartPoint, ZDir);

            foreach (LineSegment elemnt in Contour)
            {
                Point start = ebenz.ProjectPointOntoPlane(elemnt.StartPoint);
                Point end = ebenz.ProjectPointOntoPlane(elemnt.EndPoint);
                PolyA.Add(new IntPoint((long)(start.ToVector().Dot(XDir) * digits), (long)(start.ToVector().Dot(YDir) * digits)));
                PolyA.Add(new IntPoint((long)(end.ToVector().Dot(XDir) * digits), (long)(end.ToVector().Dot(YDir) * digits)));
            }

            foreach (Polygon tmp in polygons.Where(p => p != null))
            {
                List<IntPoint> hole = new List<IntPoint>();
                foreach (LineSegment segment in tmp.Contour)
                {
                    Point start = ebenz.ProjectPointOntoPlane(segment.StartPoint);
                    Point end = ebenz.ProjectPointOntoPlane(segment.EndPoint);
                    hole.Add(new IntPoint((long)(start.ToVector().Dot(XDir) * digits), (long)(start.ToVector().Dot(YDir) * digits)));
                    hole.Add(new IntPoint((long)(end.ToVector().Dot(XDir) * digits), (long)(end.ToVector().Dot(YDir) * digits)));
                }
                PolyB.Add(hole);
            }
            List<List<IntPoint>> result = new List<List<IntPoint>>();

            List<List<IntPoint>> TmpResult = new List<List<IntPoint>>();
            Clipper clip = new Clipper(0);
            clip.StrictlySimple = true;
            clip.AddPath(PolyA, PolyType.ptSubject, true);
            // All polygons go into the subject set, since a union needs no clip paths. With
            // non-zero fill, a region counts as filled wherever its winding number is not zero.
            clip.AddPaths(PolyB, PolyType.ptSubject, true);

            clip.Execute(ClipType.ctUnion, TmpResult, PolyFillType.pftNonZero, PolyFillType.pftNonZero);

            result = TmpResult;



            List<Polygon> finalpolygons = new List<Polygon>();
            result = Clipper.CleanPolygons(result, 1.415);
            foreach (List<IntPoint> tmpPolygon in result)
            {
                List<LineSegment> contour = new List<LineSegment>();
                for (int i = 0; i < tmpPolygon.Count; i++)
                {
                    if (i == tmpPolygon.Count - 1)
                    {
                        Point P01 = new Point();
                        P01 += XDir.Scale(tmpPolygon[i].X / digits);
                        P01 += YDir.Scale(tmpPolygon[i].Y / digits);
                        P01 = ebenz.ProjectPointOntoPlane(P01);

                        Point P02 = new Point();
                        P02 += XDir.Scale(tmpPolygon[0].X / digits);
                        P02 += YDir.Scale(tmpPolygon[0].Y / digits);
                        P02 = ebenz.ProjectPointOntoPlane(P02);

                        contour.Add(new LineSegment(P01, P02));
                    }
                    else
                    {
                        Point P01 = new Point();
                        P01 += XDir.Scale(tmpPolygon[i].X / digits);
                        P01 += YDir.Scale(tmpPolygon[i].Y / digits);
                        P01 = ebenz.ProjectPointOntoPlane(P01);

                        Point P02 = new Point();
                        P02 += XDir.Scale(tmpPolygon[i + 1].X / digits);
                        P02 += YDir.Scale(tmpPolygon[i + 1].Y / digits);
                        P02 = ebenz.ProjectPointOntoPlane(P02);
                        contour.Add(new LineSegment(P01, P02));
                    }
                }
                finalpolygons.Add(new Polygon(ref contour, YDir, XDir));
            }

            return finalpolygons;
        }

        /// <summary>
        /// Returns the minimum and maximum corners of the contour's box along widthDirection and
        /// heightDirection, placed at the first point's depth along their cross product. Example:
        /// points (0,0,5), (2,0,5), (2,1,5) with the X and Y axes give (0,0,5) and (2,1,5).
        /// Rebuilding corners from scaled directions reproduces positions only when both directions
        /// are perpendicular unit vectors. An empty contour makes First() throw
        /// InvalidOperationException.
        /// </summary>
        public (Point,Point) GetBoundingBox(Vector widthDirection, Vector heightDirection)
        {
            Vector zDirection = widthDirection.Cross(heightDirection).Normalize();
            IEnumerable<Point> contourPoints = this.Contour.SelectMany(Line => new List<Point> { Line.StartPoint, Line.EndPoint});

            IOrderedEnumerable<double> horizontalvalues = contourPoints.Select(Point => Point.ToVector().Dot(widthDirection) ).OrderBy(value => value);
            IOrderedEnumerable<double> verticalValues = contourPoints.Select(Point => Point.ToVector().Dot(heightDirection)).OrderBy(value => value);

            Point LeftButtom = Point.Zero + widthDirection.Scale(horizontalvalues.First()) + heightDirection.Scale(verticalValues.First()) + zDirection.Scale(contourPoints.First().ToVector().Dot(zDirection));
            Point TopRight = Point.Zero+ widthDirection.Scale(horizontalvalues.Last()) + heightDirection.Scale(verticalValues.Last()) + zDirection.Scale(contourPoints.First().ToVector().Dot(zDirection));

            return (LeftButtom, TopRight);
        }
        
            /// <summary>
            /// Recomputed on every read; nothing is cached.
            /// </summary>
            public double Area
        {
            get
            {
                return GetArea();
            }

        }
        /// <summary>
        /// Shoelace formula over the distinct endpoints in order of first appearance, which for a
        /// chained contour is the walk order, using coordinates along XDir and YDir. Example: the
        /// unit square (0,0), (1,0), (1,1), (0,1) gives terms 0, 0, −2, 0, so the sum is −2 and the
        /// area is |−2/2| = 1. Math.Abs makes the result independent of winding direction.
        /// </summary>
        public double GetArea()
        {
            double sum = 0.0;
            List<Point> points = this.Contour.SelectMany(line => new List<Point> { line.StartPoint, line.EndPoint }).Distinct().ToList();

            int i, j;
            Vector xDir = this.XDir;
            Vector yDir = this.YDir;
            // A zero-length XDir or YDir makes the method derive a frame from the contour instead.
            if (xDir.Dot(xDir) == 0 || yDir.Dot(yDir) == 0)
            {
                GetPlaneFrame(out xDir, out yDir);
            }
            List<double> xpoints = points.Select(point => point.ToVector().Dot(xDir)).ToList();
            List<double> ypoints = points.Select(point => point.ToVector().Dot(yDir)).ToList();
            // j trails i by one and starts at the last point, so the first term closes the loop
            // from the last vertex back to the first.
            j = points.Count - 1;
            for (i = 0; i < points.Count; i++)
            {
                sum = sum + (xpoints[j] + xpoints[i]) * (ypoints[j] - ypoints[i]);
                j = i;
            }
            return System.Math.Abs(sum / 2);
        }

        /// <summary>
        /// xDir is the first segment's direction. yDir is built as (xDir × d) × xDir, with the
        /// normal normalized, from the first segment direction d that is not within 0.999 of
        /// parallel or antiparallel. When xDir has unit length, this is a unit vector along d's
        /// part perpendicular to xDir. If every segment is that close to parallel, yDir stays zero,
        /// all y coordinates in GetArea are 0, and the area is 0.
        /// </summary>
        private void GetPlaneFrame(out Vector xDir, out Vector yDir)
        {
            xDir = Contour.Count > 0 ? Contour[0].Direction : Vector.Zero;
            yDir = Vector.Zero;
            foreach (LineSegment segment in Contour)
            {
                if (System.Math.Abs(segment.Direction.Dot(xDir)) < 0.999)
                {
                    Vector zDir = xDir.Cross(segment.Direction).Normalize();
                    yDir = zDir.Cross(xDir);
                    break;
                }
            }
        }

    }

}
