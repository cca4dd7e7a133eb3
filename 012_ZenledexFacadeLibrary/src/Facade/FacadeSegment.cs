/*
 * Splits one vertical strip of a facade, one TileSettings.Width wide along the contour's XDir,
 * into tiles. The constructor clips a rectangle around the strip against the outline to find the
 * strip's lowest and highest reach and its four corner points. It also records every region that
 * must stay free of tiles as a lower and upper boundary pair: gaps between separate clipped pieces
 * of the outline and, when fitting plates are requested, boundaries of the inner geometry.
 * CalculateTilePositions then walks upward from the bottom corner, ends tiles at the nearest such
 * region or joint line, and can add cut lines against inner geometry and outline. CoverContour
 * lays a row of strips across a whole contour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.Numerics;
using Zenledex.FacadeLibrary.Facade.Interface;
using Zenledex.FacadeLibrary.Geometry;
using Zenledex.FacadeLibrary.Math;
using Line = Zenledex.Core.Numerics.Line;
using Intersection = Zenledex.FacadeLibrary.Math.Intersection;

namespace Zenledex.FacadeLibrary.Facade
{


    /// <summary>
    /// All geometry is computed in the constructor; Tiles stay empty until CalculateTilePositions
    /// runs, and each call clears and rebuilds Tiles and CutsInSegment.
    /// </summary>
    public class FacadeSegment
    {
        private readonly FacadeContour FacadeContour;
        /// <summary>
        /// When true, CalculateTilePositions finishes by computing cut lines for every tile, so it
        /// must be set before that call to take effect.
        /// </summary>
        public bool CreateCuts = true;

        public Point StartPoint;
        public Point EndPoint;
        /// <summary>
        /// Strip corners: Start ones lie on the vertical through StartPoint, End ones on the
        /// vertical through EndPoint, Top and Bottom at the heights of HeighestPoint and
        /// DeepestPoint; a corner still within 1e-06 of the origin is rebuilt from its partner one
        /// BoundingBoxHeight away.
        /// </summary>
        private Point OuterContourStartTop;       
        private Point OuterContourStartBottom;
        private Point OuterContourEndTop;
        private Point OuterContourEndBottom;
        /// <summary>
        /// Extremes in YDir of the outline inside the strip, finally moved along XDir onto the
        /// vertical through StartPoint.
        /// </summary>
        private Point HeighestPoint;
        private Point DeepestPoint;

        /// <summary>
        /// Boundary sequences of inner geometry crossing the strip, filled only when fitting plates
        /// are requested.
        /// </summary>
        private readonly List<List<LineSegment>> IntersectionLines = new List<List<LineSegment>>();
        /// <summary>
        /// Each pair marks a region with no tiles between LowerSegment and UpperSegment: an opening
        /// of the inner geometry or a gap between two separate pieces of the clipped outline.
        /// </summary>
        private readonly List<IntersectionPair> IntersectionPairs = new List<IntersectionPair>();
        
        private struct IntersectionPair
        {
            public List<LineSegment> UpperSegment;
            public List<LineSegment> LowerSegment;            
        }
        public List<FacadeTile> Tiles = new List<FacadeTile>();
        /// <summary>
        /// Every append builds a new list with Concat, so a reference taken to an earlier list does
        /// not see later cuts.
        /// </summary>
        public List<LineSegment> CutsInSegment = new List<LineSegment>();
        private LineSegment StartHelpLine;
        private LineSegment EndHelpLine;

        /// <summary>
        /// Widen the clipping rectangle and the bound lines beyond the strip edges; CoverContour
        /// passes 0 for both.
        /// </summary>
        private double startOffset;
        private double endOffset;
        private bool createFittingPlates;

        /// <summary>
        /// The order of the two calls matters: CalculateOuterContourIntersection sets EndPoint and
        /// the plane-projected help lines that FindInnerIntersections scans between.
        /// </summary>
        public FacadeSegment(FacadeContour facadeContour, Point start, double startOffset, double endOffset, bool createFittingPlates = true)
        {
            this.startOffset = startOffset;
            this.endOffset = endOffset;
            this.createFittingPlates = createFittingPlates;

            this.StartPoint = start;
            this.FacadeContour = facadeContour;
            this.CalculateOuterContourIntersection();
            this.FindInnerIntersections();            
        } 
        private void CalculateOuterContourIntersection()
        {
            // The help lines reach 1.5 bounding-box heights above and below their points, so they
            // extend beyond the contour's height on both sides.
            this.EndPoint = this.StartPoint + this.FacadeContour.XDir.Scale(TileSettings.Width);
            this.StartHelpLine = new LineSegment(this.StartPoint + this.FacadeContour.YDir.Scale(this.FacadeContour.BoundingBoxHeight * 1.5), this.StartPoint - this.FacadeContour.YDir.Scale(this.FacadeContour.BoundingBoxHeight * 1.5));
            this.EndHelpLine = new LineSegment(this.EndPoint + this.FacadeContour.YDir.Scale(this.FacadeContour.BoundingBoxHeight * 1.5),
                   this.EndPoint - this.FacadeContour.YDir.Scale(this.FacadeContour.BoundingBoxHeight * 1.5));

            var LineCenter = new Line(this.StartPoint, this.FacadeContour.YDir);

            // Bound lines at the strip edges, widened by the offsets; edges of the clipped outline
            // are extended to them to find how low or high it reaches.
            var LineLeft = new Line(this.StartPoint - this.FacadeContour.XDir.Scale(startOffset), this.FacadeContour.YDir);
            var LineRight = new Line(this.EndPoint + this.FacadeContour.XDir.Scale(endOffset), this.FacadeContour.YDir);

            // Despite their names, both segments are vertical: the left and right sides of a
            // rectangle reaching one BoundingBoxHeight above and below StartPoint.
            var FilletTopLine = new LineSegment(this.StartPoint + this.FacadeContour.YDir.Scale(this.FacadeContour.BoundingBoxHeight) - this.FacadeContour.XDir.Scale(startOffset), this.StartPoint - this.FacadeContour.YDir.Scale(this.FacadeContour.BoundingBoxHeight) - this.FacadeContour.XDir.Scale(startOffset));
            var FilletBottomLine = new LineSegment(this.EndPoint + this.FacadeContour.YDir.Scale(this.FacadeContour.BoundingBoxHeight) + this.FacadeContour.XDir.Scale(endOffset), this.EndPoint - this.FacadeContour.YDir.Scale(this.FacadeContour.BoundingBoxHeight) + this.FacadeContour.XDir.Scale(endOffset));

            // Closed loop: left side downward, bottom edge to the right, right side upward, top
            // edge back to the first point.
            var Arr = new List<LineSegment>() { FilletTopLine,
							new LineSegment(FilletTopLine.EndPoint,FilletBottomLine.EndPoint),
							new LineSegment(FilletBottomLine.EndPoint,FilletBottomLine.StartPoint),
							new LineSegment(FilletBottomLine.StartPoint,FilletTopLine.StartPoint) };

            var q = new Polygon(ref Arr, this.FacadeContour.YDir, this.FacadeContour.XDir);
            // Intersecting the rectangle with the outline under even-odd fill gives the parts of
            // the facade inside the strip; sorted by YDir position, the first is the lowest piece
            // and the last the highest.
            var o = q.CutWithOtherPolygon(new List<Polygon>() { FacadeContour.Outline }, this.FacadeContour.XDir,this.FacadeContour.YDir,this.FacadeContour.ZDir, ClipType.ctIntersection, PolyFillType.pftEvenOdd).OrderBy(P=>P.WeightedPositionOfPolygonInDirection(this.FacadeContour.YDir)).ToList();
            
            // With no pieces, DeepestPoint and HeighestPoint are not set here and the corner
            // fallbacks further down take effect.
            if (o.Count > 0)
            {
                var first = o.First();
                this.DeepestPoint = first.GetBoundingBox(this.FacadeContour.XDir,this.FacadeContour.YDir).Item1;

                var dd = this.DeepestPoint.WeightedPositionInDirection(this.FacadeContour.YDir);
                // Lowest vertex of the lowest piece. Each contour edge through it is extended as
                // an infinite line to both bound lines, and any crossing lower than the current
                // value replaces it. Example: an edge through a vertex at height 1.0 that falls
                // 0.1 per unit along XDir, with LineRight 0.6 units away, crosses at 0.94, which
                // becomes DeepestPoint.
                var ddPoint = first.Contour.SelectMany(line => new List<Point> { line.StartPoint, line.EndPoint }).Distinct().OrderBy(point => point.WeightedPositionInDirection(this.FacadeContour.YDir)).First();
                foreach (var contourLine in first.Contour)
                {
                    if (Intersection.IsPointOnLineSegment(ddPoint,contourLine))
                    {
                        var test = new Line(contourLine.StartPoint, contourLine.EndPoint);
                        var Direction = test.Direction;
                        // Any component whose magnitude is below the threshold is set to zero, so a near-axis edge
                        // becomes exactly axis-aligned before the normalized direction is
                        // intersected with the left and right bound lines.
                        if (System.Math.Abs(Direction.X) < 0.00001) Direction.X = 0;
                        if (System.Math.Abs(Direction.Y) < 0.00001) Direction.Y = 0;
                        if (System.Math.Abs(Direction.Z) < 0.00001) Direction.Z = 0;
                        test = new Line(test.Point, Direction.Normalize());

                        var IntersectionLeft = test.Intersect(ref LineLeft);
                        var IntersectionRight = test.Intersect(ref LineRight);
                        if (IntersectionLeft != null && IntersectionLeft.Value.WeightedPositionInDirection(this.FacadeContour.YDir) < dd)
                        {
                            this.DeepestPoint = (Point)IntersectionLeft;
                            dd = this.DeepestPoint.WeightedPositionInDirection(this.FacadeContour.YDir);
                        }
                        if (IntersectionRight != null && IntersectionRight.Value.WeightedPositionInDirection(this.FacadeContour.YDir) < dd)
                        {
                            this.DeepestPoint = (Point)IntersectionRight;
                            dd = this.DeepestPoint.WeightedPositionInDirection(this.FacadeContour.YDir);
                        }
                    }
                }

                // Same procedure mirrored for the top: highest vertex of the highest piece, and
                // only crossings above the current value are taken.
                var second = o.Last();
                this.HeighestPoint = second.GetBoundingBox(this.FacadeContour.XDir, this.FacadeContour.YDir).Item2;

                var hh = this.HeighestPoint.WeightedPositionInDirection(this.FacadeContour.YDir);
                var hhPoint = second.Contour.SelectMany(line => new List<Point> { line.StartPoint, line.EndPoint }).Distinct().OrderByDescending(point => point.WeightedPositionInDirection(this.FacadeContour.YDir)).First();
                foreach (var contourLine in second.Contour)
                {
                    if (Intersection.IsPointOnLineSegment(hhPoint, contourLine))
                    {
                        var test = new Line(contourLine.StartPoint, contourLine.EndPoint);
                        var Direction = test.Direction;
                        if (System.Math.Abs(Direction.X) < 0.00001) Direction.X = 0;
                        if (System.Math.Abs(Direction.Y) < 0.00001) Direction.Y = 0;
                        if (System.Math.Abs(Direction.Z) < 0.00001) Direction.Z = 0;
                        test = new Line(test.Point, Direction.Normalize());

                        var IntersectionLeft = test.Intersect(ref LineLeft);
                        var IntersectionRight = test.Intersect(ref LineRight);
                        if (IntersectionLeft != null && IntersectionLeft.Value.WeightedPositionInDirection(this.FacadeContour.YDir) > hh)
                        {
                            this.HeighestPoint = (Point)IntersectionLeft;
                            hh = this.HeighestPoint.WeightedPositionInDirection(this.FacadeContour.YDir);
                        }
                        if (IntersectionRight != null && IntersectionRight.Value.WeightedPositionInDirection(this.FacadeContour.YDir) > hh)
                        {
                            this.HeighestPoint = (Point)IntersectionRight;
                            hh = this.HeighestPoint.WeightedPositionInDirection(this.FacadeContour.YDir);
                        }
                    }
                }
            }

            // Each pair of neighbouring pieces forms a gap. Box corner Item2 of the lower piece
            // and Item1 of the upper piece become horizontal segments reaching 1.2 widths to each
            // side, long enough to cross both scan lines. Removing items from o leaves only the
            // highest piece when the loop ends.
            while (o.Count > 1)
            {
                var min = o.First();
                o.Remove(o.First());
                var max = o.First();

                var minBox = min.GetBoundingBox(this.FacadeContour.XDir, this.FacadeContour.YDir);
                var maxBox = max.GetBoundingBox(this.FacadeContour.XDir, this.FacadeContour.YDir);


                this.IntersectionPairs.Add(new IntersectionPair()
                { LowerSegment = new List<LineSegment> { new LineSegment(minBox.Item2 + this.FacadeContour.XDir.Scale(TileSettings.Width * 1.2), minBox.Item2 - this.FacadeContour.XDir.Scale(TileSettings.Width * 1.2)) },
                    UpperSegment = new List<LineSegment> { new LineSegment(maxBox.Item1 + this.FacadeContour.XDir.Scale(TileSettings.Width * 1.2), maxBox.Item1 - this.FacadeContour.XDir.Scale(TileSettings.Width * 1.2)) } });
            }
            // Both extremes slide along XDir onto the vertical through StartPoint, so from here on
            // only their height in YDir matters.
            this.DeepestPoint = Intersection.ProjectPointOnLine(this.DeepestPoint, LineCenter, this.FacadeContour.XDir);
            this.HeighestPoint = Intersection.ProjectPointOnLine(this.HeighestPoint, LineCenter, this.FacadeContour.XDir);


            // Horizontal lines one width to each side of the extremes, flattened onto the contour
            // plane like the help lines, so the corners are found in that plane.
            LineSegment p = new LineSegment(this.FacadeContour.Plane.ProjectPointOntoPlane(this.HeighestPoint + this.FacadeContour.XDir.Scale(TileSettings.Width * -1.0))
                                          , this.FacadeContour.Plane.ProjectPointOntoPlane(this.HeighestPoint + this.FacadeContour.XDir.Scale(TileSettings.Width)));
            LineSegment r = new LineSegment(this.FacadeContour.Plane.ProjectPointOntoPlane(this.DeepestPoint + this.FacadeContour.XDir.Scale(TileSettings.Width * -1.0))
                                          , this.FacadeContour.Plane.ProjectPointOntoPlane(this.DeepestPoint + this.FacadeContour.XDir.Scale(TileSettings.Width)));

            this.StartHelpLine = new LineSegment(this.FacadeContour.Plane.ProjectPointOntoPlane(this.StartPoint + this.FacadeContour.YDir.Scale(this.FacadeContour.BoundingBoxHeight * 1.5)),
                this.FacadeContour.Plane.ProjectPointOntoPlane(this.StartPoint - this.FacadeContour.YDir.Scale(this.FacadeContour.BoundingBoxHeight * 1.5)));
            this.EndHelpLine = new LineSegment(this.FacadeContour.Plane.ProjectPointOntoPlane(this.EndPoint + this.FacadeContour.YDir.Scale(this.FacadeContour.BoundingBoxHeight * 1.5)),
                this.FacadeContour.Plane.ProjectPointOntoPlane(this.EndPoint - this.FacadeContour.YDir.Scale(this.FacadeContour.BoundingBoxHeight * 1.5)));


            var SH = new Line(this.StartHelpLine.StartPoint, this.StartHelpLine.EndPoint);
            var ToP = new Line(p.StartPoint, p.EndPoint);

            // Intersect gives null when the lines do not cross; the corner then keeps its earlier
            // value and the fallbacks below apply.
            var IntersectionTopPointLeft = SH.Intersect(ref ToP);
            if (IntersectionTopPointLeft != null) this.OuterContourStartTop = IntersectionTopPointLeft.Value;

            SH = new Line(this.EndHelpLine.StartPoint, this.EndHelpLine.EndPoint);
            ToP = new Line(p.StartPoint, p.EndPoint);
            var IntersectionTopPointRight = SH.Intersect(ref ToP);
            if (IntersectionTopPointRight != null) this.OuterContourEndTop = IntersectionTopPointRight.Value;

            SH = new Line(this.StartHelpLine.StartPoint, this.StartHelpLine.EndPoint);
            var BottomPointLine = new Line(r.StartPoint, r.EndPoint);
            var IntersectionBottomPointLeft = SH.Intersect(ref BottomPointLine);
            if (IntersectionBottomPointLeft != null) this.OuterContourStartBottom = IntersectionBottomPointLeft.Value;
            
            SH = new Line(this.EndHelpLine.StartPoint, this.EndHelpLine.EndPoint);
            BottomPointLine = new Line(r.StartPoint, r.EndPoint);
            var IntersectionBottomPointRight = SH.Intersect(ref BottomPointLine);
            if (IntersectionBottomPointRight != null) this.OuterContourEndBottom = IntersectionBottomPointRight.Value;

            // A corner within 1e-06 of the origin counts as not found and is placed one
            // BoundingBoxHeight above or below its partner on the same vertical. Top corners are
            // filled first, so if both corners of a side are missing, the bottom one is built from
            // the top one's fallback value.
            if (this.OuterContourStartTop.DistanceTo(Point.Zero) <= 1e-06)
            {
                this.OuterContourStartTop = this.OuterContourStartBottom +
                                      this.FacadeContour.YDir.Scale(this.FacadeContour.BoundingBoxHeight);
            }

            if (this.OuterContourEndTop.DistanceTo(Point.Zero) <= 1e-06)
            {
                this.OuterContourEndTop = this.OuterContourEndBottom +
                                    this.FacadeContour.YDir.Scale(this.FacadeContour.BoundingBoxHeight);
            }

            if (this.OuterContourStartBottom.DistanceTo(Point.Zero) <= 1e-06)
            {
                this.OuterContourStartBottom = this.OuterContourStartTop -
                                         this.FacadeContour.YDir.Scale(this.FacadeContour.BoundingBoxHeight);
            }

            if (this.OuterContourEndBottom.DistanceTo(Point.Zero) <= 1e-06)
            {
                this.OuterContourEndBottom = this.OuterContourEndTop -
                                       (this.FacadeContour.YDir.Scale(this.FacadeContour.BoundingBoxHeight));
            }
        }


        /// <summary>
        /// Without fitting plates, the only regions kept free of tiles are the outline gaps found
        /// earlier.
        /// </summary>
        private void FindInnerIntersections()
        {
            if (this.createFittingPlates)
            {
                // Same value as set in CalculateOuterContourIntersection, computed again before
                // scanning.
                this.EndPoint = this.StartPoint + this.FacadeContour.XDir.Scale(TileSettings.Width);
                foreach (var p in this.FacadeContour.Innergeometry)
                {
                    var lines = new List<LineSegment>();
                    // Inner geometry is shifted by ZOffset along ZDir before its boundary is cut
                    // between the start and end help lines; one polygon can add several sequences.
                    p.Contour.ForEach(line => lines.Add(new LineSegment(
                        line.StartPoint + this.FacadeContour.ZDir.Scale(this.FacadeContour.ZOffset), line.EndPoint + this.FacadeContour.ZDir.Scale(this.FacadeContour.ZOffset))));

                    var pp = new Polygon(ref lines, this.FacadeContour.YDir, this.FacadeContour.XDir);
                    foreach (var s in pp.FindIntersectionSegmentSequence(this.StartHelpLine, this.EndHelpLine, this.FacadeContour.XDir,this.FacadeContour.YDir))
                    {
                        this.IntersectionLines.Add(s);
                    }
                }

                this.BuildIntersectionPairs(this.IntersectionLines);
            }
        }




        /// <summary>
        /// Sorted by height, the sequences are paired in order, first with second, third with
        /// fourth. Example: sequences at heights 1, 2, 3, 4, 5 give pairs (1,2) and (3,4), and the
        /// one at 5 is left without a pair and ignored.
        /// </summary>
        private void BuildIntersectionPairs(List<List<LineSegment>> lineSegments)
        {
            lineSegments = lineSegments.OrderBy(S => S.WeightedPositionInDir(this.FacadeContour.YDir)).ToList();

            while (lineSegments.Count > 1)
            {
                this.IntersectionPairs.Add(new IntersectionPair() { LowerSegment = lineSegments[0], UpperSegment = lineSegments[1] });
                lineSegments.RemoveAt(1);
                lineSegments.RemoveAt(0);
            }
        }






        /// <summary>
        /// Fills the strip with tiles from its bottom to its top. A tile ends where an opening begins (the next
        /// one starts where the opening ends) or at a joint line: the lower tile reaches OverlapOver above the
        /// joint, the upper one starts OverlapUnder below it. Cut lines then come from openings and outline.
        /// </summary>
        public void CalculateTilePositions()
        {
            // Clearing first lets the method be called again without duplicating tiles or cuts.
            this.Tiles.Clear();
            this.CutsInSegment.Clear();
            Vector yDir = this.FacadeContour.YDir;
            // Vector across the strip bottom, added to a tile's top point to give the tile's
            // opposite corner.
            Vector across = this.OuterContourEndBottom - this.OuterContourStartBottom;
            Plane plane = this.FacadeContour.Plane;
            // Each joint line is flattened onto the plane and stretched between the verticals
            // through BottomLeft and TopRight; ProjectedLine is null when that fails, and such
            // entries are never hit.
            var jointLines = this.FacadeContour.JointLines.Select(J => new JointLineEntry
            {
                Jointline = J,
                OffsetDirection = yDir,
                ProjectedLine = this.CalculateDisplacedLine(new LineSegment(plane.ProjectPointOntoPlane(J.Line.StartPoint), plane.ProjectPointOntoPlane(J.Line.EndPoint)), 0, yDir)
            }).ToList();

            // Tiles of zero or negative height (1e-06 or less along YDir) are skipped, and cut
            // entries whose line is null are dropped.
            void AddTile(Point bottom, Point top, List<(LineSegment, Vector)> jointLineCuts)
            {
                if ((top - bottom).Dot(yDir) > 1e-06)
                {
                    this.Tiles.Add(new FacadeTile(bottom, top + across, yDir, this.FacadeContour.XDir) { JointLineCuts = jointLineCuts.Where(C => C.Item1 != null).ToList() });
                }
            }

            // current is the bottom of the next tile; cutsAtStart holds the cut left below a joint
            // line for the tile that starts just under it.
            Point current = this.OuterContourStartBottom;
            var cutsAtStart = new List<(LineSegment, Vector)>();
            // Each pass uses up one opening or one joint line, so the count bounds the loop.
            for (int i = 0; i <= this.IntersectionPairs.Count + jointLines.Count; i++)
            {
                // Two scan lines run from the current height up to the top corners, one on each
                // side of the strip, so sloped openings and joints are measured on both sides.
                var scanLine = new LineSegment(current, this.OuterContourStartTop);
                var scanLine2 = new LineSegment(current + across, this.OuterContourEndTop);
                bool isOpening = this.FindIntersectionInIntersectionPairs(scanLine, scanLine2, this.IntersectionPairs, out double? openingDistance, out Point? openingNear, out Point? openingFar);
                bool isJoint = this.FindIntersectionInJointLines(scanLine, scanLine2, jointLines, out double? jointDistance, out Point? jointNear, out Point? jointFar, out int? index);
                // The nearer of opening and joint wins, and an opening wins a tie. The Distance
                // values are taken from the start of the left scan line, so both are measured from
                // the same point.
                if (isOpening && (!isJoint || openingDistance <= jointDistance))
                {
                    // The tile below the opening ends at its near edge and takes the cut left by a
                    // preceding joint; the next tile starts at the far edge with no cut.
                    AddTile(current, openingNear.Value, cutsAtStart);
                    current = openingFar.Value;
                    cutsAtStart = new List<(LineSegment, Vector)>();
                }
                else if (isJoint)
                {
                    // Marking the entry used keeps it from being found again. Example for a sloped
                    // joint crossing the scan lines at heights 2.0 and 2.1 with OverlapOver 0.05
                    // and OverlapUnder 0.03: the lower tile ends at 2.1 + 0.05 = 2.15, and the
                    // next starts at 2.0 - 0.03 = 1.97, so both tiles cover the joint.
                    JointLineEntry entry = jointLines[index.Value];
                    entry.IsUsed = true;
                    double over = entry.Jointline.OverlapOver, under = entry.Jointline.OverlapUnder;
                    var cutsAtEnd = new List<(LineSegment, Vector)>(cutsAtStart);
                    cutsAtStart = new List<(LineSegment, Vector)>();
                    if (entry.Jointline.IsCreateCut)
                    {
                        // With IsCreateCut, the lower tile gets a cut along the joint moved up by
                        // the over-lap and pointing along YDir, and the upper tile gets one moved
                        // down by the under-lap and pointing against YDir.
                        cutsAtEnd.Add((this.CalculateDisplacedLine(entry.ProjectedLine, over, yDir), yDir));
                        cutsAtStart.Add((this.CalculateDisplacedLine(entry.ProjectedLine, -under, yDir), yDir * -1));
                    }
                    AddTile(current, jointFar.Value + yDir.Scale(over), cutsAtEnd);
                    current = jointNear.Value - yDir.Scale(under);
                }
                else
                {
                    // Nothing else lies above, so the last tile reaches the top corner and the
                    // loop stops.
                    AddTile(current, this.OuterContourStartTop, cutsAtStart);
                    break;
                }
            }

            if (this.CreateCuts)
            {
                this.CalculateCutLines();
            }
        }

        /// <summary>
        /// Strips of one tile width side by side along XDir over the whole contour. The start point is moved to
        /// the height of the contour's bottom and by whole tile widths to its left edge.
        /// </summary>
        internal static List<FacadeSegment> CoverContour(FacadeContour facadeContour, Point start, bool createFittingPlates)
        {
            var segments = new List<FacadeSegment>();
            double width = TileSettings.Width;
            // Positions along XDir of the contour's left and right edges.
            double left = facadeContour.BottomLeft.ToVector().Dot(facadeContour.XDir);
            double right = facadeContour.TopRight.ToVector().Dot(facadeContour.XDir);
            // The start point is moved along YDir to the height of BottomLeft.
            start = start + facadeContour.YDir.Scale((facadeContour.BottomLeft - start).Dot(facadeContour.YDir));
            // Moves start by whole widths to the last grid step at or left of the left edge.
            // Example: width 1, start at 0, left edge at 2.5 gives floor(2.5) = 2, so the first
            // strip spans 2 to 3; a start at 5 gives floor(-2.5) = -3, so it also lands at 2. The
            // 1e-09 stops a ratio like 2.9999999999 from dropping a whole step.
            start = start + facadeContour.XDir.Scale(System.Math.Floor((left - start.ToVector().Dot(facadeContour.XDir)) / width + 1e-09) * width);
            // Strips are added until one would begin within 1e-06 of the right edge; a
            // non-positive width gives no strips at all.
            for (; width > 0 && start.ToVector().Dot(facadeContour.XDir) < right - 1e-06; start = start + facadeContour.XDir.Scale(width))
            {
                segments.Add(new FacadeSegment(facadeContour, start, 0, 0, createFittingPlates));
            }
            return segments;
        }







        /// <summary>
        /// Moves the line by OffsetValue along offsetdirection, treats it as infinite in its own
        /// direction, and cuts it at the verticals through BottomLeft and TopRight, so it spans the
        /// contour's full width. It returns null when either crossing is missing, for example for a
        /// line parallel to YDir.
        /// </summary>
        private LineSegment CalculateDisplacedLine(LineSegment line, double OffsetValue, Vector offsetdirection)
        {
            var dispLine = new Line(line.StartPoint + offsetdirection.Scale(OffsetValue), line.Direction);
            var BottomPointLine = new Line(this.FacadeContour.BottomLeft, this.FacadeContour.YDir);
            var TopPointLine = new Line(this.FacadeContour.TopRight, this.FacadeContour.YDir);

            var Left = BottomPointLine.Intersect(ref dispLine);
            var Right = TopPointLine.Intersect(ref dispLine);
            if (Left != null && Right != null)
                return new LineSegment(Left.Value, Right.Value);
            else
            {
                return null;
            }

        }

        /// <summary>
        /// Per-call wrapper for a joint line: its plane-projected, full-width line and whether the
        /// tile walk has already used it.
        /// </summary>
        private class JointLineEntry
        {
            public IJointLine Jointline;
            public bool IsUsed;
            public LineSegment ProjectedLine;
            public Vector OffsetDirection;
        }

        /// <summary>
        /// Of all unused entries hit by both scan lines, returns the one with the smallest distance
        /// above zero along with its list index; on equal distances the earlier entry is kept.
        /// </summary>
        private bool FindIntersectionInJointLines(LineSegment Scanline, LineSegment ScanLine2, List<JointLineEntry> jointlines, out double? Distance,
            out Point? Near, out Point? Far, out int? index)
        {
            Near = null;
            Far = null;
            Distance = null;
            index = null;
            for (var i = 0; i < jointlines.Count; i++)
            {
                var jointline = jointlines[i];
                double? Lt;
                Point? Lb;
                Point? Lf;
                if (!jointline.IsUsed && this.FindIntersectionInJointLines(Scanline, ScanLine2, jointline, out Lt, out Lb, out Lf))
                {
                    if (Distance != null && Distance <= Lt)
                        continue;
                    // A hit at the scan start is skipped, so the walk does not stop again at the
                    // height it has just started from.
                    if (System.Math.Abs((double)Lt) < 1e-06)
                        continue;

                    Distance = Lt;
                    Near = Lb;
                    Far = Lf;
                    index = i;
                }
            }
            return Distance != null && Far != null && Far != null;
        }
        /// <summary>
        /// Intersects the infinite joint line with both infinite scan lines, and counts a hit only
        /// when each crossing lies on its own scan segment.
        /// </summary>
        private bool FindIntersectionInJointLines(LineSegment Scanline, LineSegment ScanLine2, JointLineEntry jointline, out double? Distance,
                out Point? Near, out Point? Far)
        {
            Near = null;
            Far = null;
            Distance = null;
            if (jointline.ProjectedLine == null)
                return false;
            var lip = new Line(jointline.ProjectedLine.StartPoint, jointline.ProjectedLine.EndPoint);
            var scanLiner = new Line(Scanline.StartPoint, Scanline.EndPoint);
            var Scanliner2 = new Line(ScanLine2.StartPoint, ScanLine2.EndPoint);

            var ScanliniepointLeft = lip.Intersect(ref scanLiner);
            var ScanliniepointRigth = lip.Intersect(ref Scanliner2);

            if (ScanliniepointLeft != null
                && ScanliniepointRigth != null
                && Intersection.IsPointOnLineSegment((Point)ScanliniepointLeft, Scanline)
                && Intersection.IsPointOnLineSegment((Point)ScanliniepointRigth, ScanLine2))
            {
                var Scanlineri = new Line(Scanline.StartPoint, Scanline.EndPoint);
                // Both crossings are moved along XDir onto the left scan line, so their distances
                // from its start compare heights.
                var projectedLeft = Intersection.ProjectPointOnLine((Point) ScanliniepointLeft, Scanlineri, this.FacadeContour.XDir);
                var projectedRight = Intersection.ProjectPointOnLine((Point) ScanliniepointRigth, Scanlineri, this.FacadeContour.XDir);

                var DistanceLeft = Scanline.StartPoint.DistanceTo(projectedLeft);
                var DistanceRight = Scanline.StartPoint.DistanceTo(projectedRight);

               
                // Near is the lower crossing and Far the higher one, so a sloped joint gives two
                // different heights.
                if (DistanceLeft <= DistanceRight )
                {
                    Distance = DistanceLeft;
                    Near = projectedLeft;
                    Far = projectedRight;
                }
                else
                {
                    Distance = DistanceRight;
                    Near = projectedRight;
                    Far = projectedLeft;
                }
            }
            return Distance != null && Far != null && Far != null;
        }

        /// <summary>
        /// Returns the pair with the smallest distance above zero; pairs are never marked used, and
        /// the walk gets past a pair because current moves to its far edge.
        /// </summary>
        private bool FindIntersectionInIntersectionPairs(LineSegment ScanLine, LineSegment ScanLine2, List<IntersectionPair> intersectionPair, out double? Distance,
            out Point? Near, out Point? Far)
        {
            Near = null;
            Far = null;
            Distance = null;

            foreach (var pair in intersectionPair)
            {
                double? Lt;
                Point? Lb;
                Point? Lf;
                if (this.FindIntersectionInIntersectionPairs(ScanLine, ScanLine2, pair, out Lt, out Lb, out Lf))
                {
                    if (Distance != null && Distance <= Lt)
                        continue;
                    if (System.Math.Abs((double) Lt) < 1e-06)
                        continue;
                    Distance = Lt;
                    Near = Lb;
                    Far = Lf;
                }
            }
            return Distance != null && Far != null && Far != null;
        }
        /// <summary>
        /// The near point is the highest point of the lower boundary on the left scan segment, and
        /// the far point is the lowest point of the upper boundary above it; the pair counts as hit
        /// only when both exist.
        /// </summary>
        private bool FindIntersectionInIntersectionPairs(LineSegment ScanLine, LineSegment ScanLine2, IntersectionPair intersectionPair, out double? Distance,
            out Point? Near, out Point? Far)
        {
            var line = new Line(ScanLine.StartPoint, ScanLine.EndPoint);
            Distance = null;
            Near = null;
            Far = null;
            var BottomPoints = new List<Point>();
            intersectionPair.LowerSegment.ForEach(L =>
                {
                    var first = false;
                    var second = false;
                    Point cutP;
                    // Crossings with either scan line are moved along XDir onto the left scan
                    // line.
                    if (Intersection.IntersectionBetweenLine(ScanLine, L, out cutP, true))
                    {
                        BottomPoints.Add(Intersection.ProjectPointOnLine(cutP,line,this.FacadeContour.XDir));

                        first = true;
                    }
                    Point cutPointScanLin2;
                    if (Intersection.IntersectionBetweenLine(ScanLine2, L,out cutPointScanLin2, true))
                    {
                        BottomPoints.Add(Intersection.ProjectPointOnLine(cutPointScanLin2, line, this.FacadeContour.XDir));
                        second = true;
                    }

                    // A segment that crosses neither scan line still counts through both its
                    // endpoints, moved along XDir onto the left scan line.
                    if (!first && !second)
                    {
                        BottomPoints.Add(Intersection.ProjectPointOnLine(L.StartPoint, line, this.FacadeContour.XDir));
                        BottomPoints.Add(Intersection.ProjectPointOnLine(L.EndPoint, line, this.FacadeContour.XDir));
                    }

                });


            // Only points on the left scan segment are kept, and the one farthest from its start
            // is taken, so a sloped lower boundary ends the tile at its highest point.
            var nearPointAndDistance =  BottomPoints
                .Where(P => Intersection.IsPointOnLineSegment(P, ScanLine))
                .Select(Point => new { Point, distance = ScanLine.StartPoint.DistanceTo(Point) })
                .OrderByDescending(PointAndLine => PointAndLine.distance)
                .FirstOrDefault();

            if (nearPointAndDistance != null)
            {
                var TopPoints = new List<Point>();
                intersectionPair.UpperSegment.ForEach(L =>
                    {
                        var first = false;
                        var second = false;
                        Point cutP;
                        if (Intersection.IntersectionBetweenLine(ScanLine, L, out cutP, true))
                        {
                            TopPoints.Add(Intersection.ProjectPointOnLine(cutP, line, this.FacadeContour.XDir));
                            first = true;
                        }
                        Point cutPointScanLin2;
                        if (Intersection.IntersectionBetweenLine(ScanLine2, L, out cutPointScanLin2, true))
                        {
                            TopPoints.Add(Intersection.ProjectPointOnLine(cutPointScanLin2, line, this.FacadeContour.XDir));
                            second = true;
                        }

                        if (!first && !second)
                        {
                            TopPoints.Add(Intersection.ProjectPointOnLine(L.StartPoint, line, this.FacadeContour.XDir));
                            TopPoints.Add(Intersection.ProjectPointOnLine(L.EndPoint, line, this.FacadeContour.XDir));
                        }

                    });

                // Only upper points above the near point are taken, and the lowest of them wins,
                // so the next tile starts where the free region ends.
                var FarPointDistance = TopPoints
                    .Select(point => Intersection.ProjectPointOnLine(point, line, this.FacadeContour.XDir))
                    .Select(Point => new { Point, distance = ScanLine.StartPoint.DistanceTo(Point) })
                    .Where(Point => Point.distance>nearPointAndDistance?.distance)
                    .OrderBy(PointAndLine => PointAndLine.distance)
                    .FirstOrDefault();

                Near = nearPointAndDistance?.Point;
                Distance = nearPointAndDistance?.distance;
                Far = FarPointDistance?.Point;
            }


            return Distance != null && Near != null && Far != null;
        }

        /// <summary>
        /// Cut lines for each tile come first from every inner polygon and then from the outline,
        /// and are added both to that tile and to CutsInSegment.
        /// </summary>
        private void CalculateCutLines()
        {
            foreach (var tile in this.Tiles)
            {
                var LocalCutGeos = new List<LineSegment>();
                foreach (var p in this.FacadeContour.Innergeometry)
                {
                    List<LineSegment> localCutGeo;
                    // A polygon that yields cuts is also recorded in the tile's CutPolygons.
                    if (tile.Polygon.FindCutsInPolygon(p.Contour, out localCutGeo))
                    {
                        this.CutsInSegment = this.CutsInSegment.Concat(localCutGeo).ToList();
                        LocalCutGeos = LocalCutGeos.Concat(localCutGeo).ToList();
                        tile.CutPolygons.Add(p);
                    }
                }
               
                // tile.Cuts gets the combined inner and outline cuts only when this outline call
                // returns true; otherwise it is left unchanged.
                if (tile.Polygon.FindCutsInPolygon(this.FacadeContour.Outline.Contour, out var localCutGeoContour))
                {
                    this.CutsInSegment = this.CutsInSegment.Concat(localCutGeoContour).ToList();
                    LocalCutGeos = LocalCutGeos.Concat(localCutGeoContour).ToList();
                    tile.Cuts = LocalCutGeos;
                    if (localCutGeoContour.Count > 0)
                    {
                        tile.CutWithContour = this.FacadeContour.Outline;
                    }
                }
                // Every tile gets the outline as its cut contour, whether or not the outline
                // produced cut lines.
                tile.CutWithContour = this.FacadeContour.Outline;
            }
        }
    }
}
