/*
 * Orders and groups facade tiles, parts and cuts by projecting a representative point onto a
 * direction vector with a dot product. The results are sorted by that scalar and split into rows
 * or columns wherever an item lies a tolerance or more from the first item of the current group.
 * The sort keys all come from the WeightedPosition helpers, so changing how a middle point or
 * bounding-box center is projected changes every grouping at once. SortTilesForPlacement flattens
 * the rows from SortTilesByRow into one sequence. The class also holds vector helpers for rotation
 * and angles, and AngleCutCount, which counts slanted edges at the bottom and top of a part
 * clipped to the facade contour.
 */
using Zenledex.Core.Numerics;
using Zenledex.FacadeLibrary.Facade.Interface;
using Zenledex.FacadeLibrary.Math;
using Intersection = Zenledex.FacadeLibrary.Math.Intersection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.FacadeLibrary.Geometry
{
    using Math = System.Math;

    public static class GeometryExtension
    {

        /// <summary>
        /// Rows come back ascending along YDir and each row ascending along XDir, so concatenating
        /// them gives row-major placement order. Tiles of height 0.001 or less are dropped by
        /// SortTilesByRow, and an empty input yields an empty list.
        /// </summary>
        public static IEnumerable<FacadeTile> SortTilesForPlacement(this IEnumerable<FacadeTile> tiles, double tolerance = 200)
        {
            IEnumerable<IEnumerable< FacadeTile >> rows = SortTilesByRow(tiles,tolerance);
            List<FacadeTile> newSortedMap = new List<FacadeTile>();

            // The cast to List holds because SortTilesByRow builds every row with ToList.
            foreach (List<FacadeTile> row in rows)
            {
               
                newSortedMap = newSortedMap.Concat(row).ToList();
            }

            return newSortedMap;
        }

        /// <summary>
        /// Tolerance is in the units of the projections: with the default 200, tiles at YDir
        /// positions 0, 150, 250 and 390 give rows [0, 150] and [250, 390], because 250 is compared
        /// with 0, the row's first tile, not with 150.
        /// </summary>
        public static IEnumerable<IEnumerable<FacadeTile>> SortTilesByRow(this IEnumerable<FacadeTile> tiles,double tolerance = 200)
        {

            // Tiles of near-zero height are left out of every row.
            tiles = tiles.Where(T => T.Height > 0.001).ToList();

            List<FacadeTile> tilesList = tiles.OrderBy(WeightedPositionOfTileInYDir).ToList();

            var returnList = new List<List<FacadeTile>>();

            if (tilesList.Count>0)
            {
                // currentHeight stays at the row's first tile until a new row starts, so no row
                // spans tolerance or more beyond its first member.
                double currentHeight = WeightedPositionOfTileInYDir(tilesList.First()); 

                var currentRow = new List<FacadeTile>();
                currentRow.Add(tilesList.First());
                // Removing the seed tile keeps the loop from adding it a second time.
                tilesList.RemoveAt(0);

                foreach (var tile in tilesList)
                {
                    if (Math.Abs(Math.Abs(WeightedPositionOfTileInYDir(tile)) - Math.Abs(currentHeight))  < tolerance)
                    {
                        currentRow.Add(tile);
                    }
                    else
                    {
                        // OrderBy with ToList copies the row, which is why currentRow can be
                        // cleared and reused right after.
                        returnList.Add(currentRow.OrderBy(WeightedPositionOfTileInXDir).ToList());
                        currentRow.Clear();
                        currentRow.Add(tile);
                        currentHeight = WeightedPositionOfTileInYDir(tile);
                    }

                }
                // The last row has no following tile to close it, so it is added after the loop.
                returnList.Add(currentRow.OrderBy(WeightedPositionOfTileInXDir).ToList());
                return returnList;
            }

            return returnList;
        }

        /// <summary>
        /// Same grouping as SortTilesByRow, keyed on each part's tile, but with no height filter,
        /// and rows keep their YDir order instead of being sorted along XDir.
        /// </summary>
        public static IEnumerable<IEnumerable<IFacadePart>> SortPartByRow(this IEnumerable<IFacadePart> parts, double tolerance = 200)
        {

          
            var facadeTilesList = parts.OrderBy(Part => { return WeightedPositionOfTileInYDir(Part.GetTile()); }).ToList();

            var returnList = new List<List<IFacadePart>>();

            if (facadeTilesList.Count() > 0)
            {
               
                double currentHeight = WeightedPositionOfTileInYDir(facadeTilesList.First().GetTile());

                var currentRow = new List<IFacadePart>();
                currentRow.Add(facadeTilesList.First());
                facadeTilesList.RemoveAt(0);

                foreach (var tile in facadeTilesList)
                {
                    if (Math.Abs(Math.Abs(WeightedPositionOfTileInYDir(tile.GetTile())) - Math.Abs(currentHeight)) < tolerance)
                    {
                        currentRow.Add(tile);
                    }
                    else
                    {
                        returnList.Add(currentRow);
                        // A fresh list is needed per row because the finished row was stored by
                        // reference.
                        currentRow = new List<IFacadePart>();
                        currentRow.Add(tile);
                        currentHeight = WeightedPositionOfTileInYDir(tile.GetTile());
                    }

                }

                if (currentRow.Count > 0)
                    returnList.Add(currentRow);
            }


            return returnList;
        }

        /// <summary>
        /// Groups parts into columns along XDir: parts are sorted by XDir position and split when
        /// one lies tolerance or more from the column's first part, e.g. positions 0, 120 and 300
        /// give [0, 120] and [300].
        /// </summary>
        public static IEnumerable<IEnumerable<IFacadePart>> SortPartsByRowsInXDir(this IEnumerable<IFacadePart> parts, double tolerance = 200)
        {

            var facadeTilesList = parts.OrderBy(Part => { return WeightedPositionOfTileInXDir(Part.GetTile()); }).ToList();

            var returnList = new List<List<IFacadePart>>();

            if (facadeTilesList.Count() > 0)
            {

                double currentXDistance = WeightedPositionOfTileInXDir(facadeTilesList.First().GetTile());

                var currentRow = new List<IFacadePart>();
                currentRow.Add(facadeTilesList.First());
                facadeTilesList.RemoveAt(0);

                foreach (var tile in facadeTilesList)
                {
                    if (Math.Abs(WeightedPositionOfTileInXDir(tile.GetTile()) - currentXDistance) < tolerance)
                    {
                        currentRow.Add(tile);
                    }
                    else
                    {
                        returnList.Add(currentRow);
                        currentRow = new List<IFacadePart>();
                        currentRow.Add(tile);
                        currentXDistance = WeightedPositionOfTileInXDir(tile.GetTile());
                    }
                }

                if(currentRow.Count > 0)
                    returnList.Add(currentRow);
            }


            return returnList;
        }

        /// <summary>
        /// Orders cuts from largest to smallest projection of their bounding-box center onto
        /// direction; the LINQ ordering is deferred, so the keys are computed again on each
        /// enumeration.
        /// </summary>
        public static IEnumerable<IFacadeCut> SortCutsByDirection(this IEnumerable<IFacadeCut> cuts, Vector direction,Vector heightDir, Vector widthDir)
        {
            return cuts.OrderByDescending(C => WeightedPositionOfCutInDirection(C,direction,widthDir,heightDir));
        }

        public static IEnumerable<IFacadeCut> SortCutsByHeight(this IEnumerable<IFacadeCut> cuts,Vector heightDir,Vector widthDir)
        {
            // Ascending along heightDir, lowest cut first; heightDir serves both as the sort axis
            // and as the bounding-box height axis.
            return cuts.OrderBy(C => { return WeightedPositionOfCutInDirection(C, heightDir, widthDir, heightDir); });
        }

        /// <summary>
        /// Keeps the parts whose XDir position lies within tolerance of the reference part's,
        /// preserving the input order; the reference itself is kept when it is in facadeParts.
        /// </summary>
        public static IEnumerable<IFacadePart> GetFacadeTilesInLengthDirectionWithTolerance(this IEnumerable<IFacadePart> facadeParts,IFacadePart reference,double tolerance = 200)
        {
            var returnList = new List<IFacadePart>();

            if(facadeParts.Count() > 0)
            {
               
                var referenceInLengthDirection = WeightedPositionOfFacadePartInXDir(reference);

                foreach (var facadePart in facadeParts)
                {
                    if(Math.Abs(Math.Abs(WeightedPositionOfFacadePartInXDir(facadePart)) - Math.Abs(referenceInLengthDirection)) < tolerance)
                    {
                        returnList.Add(facadePart);
                    }
                }
            }
            return returnList;
        }

        /// <summary>
        /// The projection is the dot product of the tile's middle point with its own axis, so for a
        /// unit axis it is the signed distance of that point from the origin along the axis.
        /// </summary>
        public static double WeightedPositionOfTileInYDir(this FacadeTile facadeTile)
        {
            return WeightedPositionInDirection(facadeTile.MiddlePoint,facadeTile.YDir);
        }
        /// <summary>
        /// Parts are projected through their tile, so a part and its tile share one sort key.
        /// </summary>
        public static double WeightedPositionOfFacadePartInYDir(this IFacadePart facadepart)
        {
            return WeightedPositionInDirection(facadepart.GetTile().MiddlePoint, facadepart.GetTile().YDir);
        }
        public static double WeightedPositionOfTileInXDir(this FacadeTile facadeTile)
        {
            return WeightedPositionInDirection(facadeTile.MiddlePoint, facadeTile.XDir);
        }
        public static double WeightedPositionOfFacadePartInXDir(this IFacadePart facadepart)
        {
            return WeightedPositionInDirection(facadepart.GetTile().MiddlePoint, facadepart.GetTile().XDir);
        }
        /// <summary>
        /// The point is treated as a vector from the origin; a non-unit vector scales the result,
        /// e.g. point (3,4,0) on (0,2,0) gives 8.
        /// </summary>
        public static double WeightedPositionInDirection(this Point point,Vector vector) {
            return point.ToVector().Dot(vector);
        }
        public static double WeightedPositionOfPolygonInDirection(this Polygon poly,Vector vector)
        {
            return WeightedPositionInDirection(poly.CalculateMiddlePoint(), vector);
        }
        /// <summary>
        /// The key is the center of the cut polygon's bounding box in the widthDir/heightDir frame,
        /// not a middle point of the polygon itself; corners (0,0) and (400,200) give (200,100).
        /// </summary>
        public static double WeightedPositionOfCutInDirection(this IFacadeCut cut, Vector vector,Vector widthDir,Vector heigthDir)
        {

            (Point leftLow, Point RightTop) = cut.GetCutPolygon(heigthDir,widthDir).GetBoundingBox(widthDir,heigthDir);
            var middlePoint = (leftLow + RightTop.ToVector()).Scale(0.5);
            return WeightedPositionInDirection(middlePoint, vector);
        }

        /// <summary>
        /// Rotates by angle degrees about an axis through center: the point is shifted so center is
        /// the origin, rotated with Rodrigues' formula, which assumes a unit axis, then shifted
        /// back; (1,0,0) rotated 90 about (0,0,1) at the origin gives (0,1,0).
        /// </summary>
        public static Point RotatePointAlongCenterPoint(this Point point , Vector axis , double angle ,Point center)
        {
            var returnPoint = new Point(point.X - center.X , point.Y-center.Y , point.Z - center.Z);

            // Degrees to radians, e.g. 90 becomes PI/2.
            var angleinradians = (angle / 180) *Math.PI;

            var vector = returnPoint.ToVector();

            // The three terms are the cosine part, the cross-product part and the component along
            // the axis.
            var rotatedVector = (vector * Math.Cos(angleinradians) + axis.Cross(vector) * Math.Sin(angleinradians) + axis * (axis * vector) * (1 - Math.Cos(angleinradians)));
            var rotatedPoint = (rotatedVector).ToPoint();
            returnPoint = new Point(rotatedPoint.X + center.X, rotatedPoint.Y + center.Y, rotatedPoint.Z + center.Z);

            return returnPoint; 

        }
        /// <summary>
        /// Returns the unsigned angle in radians, from 0 to PI; a zero-length vector makes the
        /// quotient NaN, and the result is then NaN.
        /// </summary>
        public static double CalculateAngleBetweenVectors(this Vector vector1, Vector vector2)
        {
            var dot = vector1.Dot(vector2) / (vector1.Length() * vector2.Length());
            // Rounding can push the cosine of parallel vectors just beyond ±1, where Acos would
            // return NaN.
            if(dot < -1) { dot = -1.0;} else if( dot > 1) { dot=1.0; }
            var angle =Math.Acos(dot);
            return angle;
        }

        /// <summary>
        /// Counts edges that are neither parallel nor perpendicular to XDir and touch the lowest
        /// vertex level of the lowest clipped piece, then adds at most one such edge at the highest
        /// level of the highest piece. With a single piece both checks run on the same polygon; a
        /// part outside the contour yields no pieces and 0.
        /// </summary>
        public static int AngleCutCount(this IFacadePart part)
        {
            var angleCuts = 0;
            var Tile = part.GetTile();
            var FacadeContour = part.GetFacadeContour();
            var CutPolygons = part.GetRealSizePolygon().CutWithOtherPolygon(new List<Polygon> { FacadeContour }, Tile.XDir, Tile.YDir, Tile.ZDir, ClipType.ctIntersection, PolyFillType.pftEvenOdd);
            // Sorted by middle-point YDir position, so First is the lowest piece and Last the
            // highest.
            CutPolygons = CutPolygons.OrderBy(P => P.WeightedPositionOfPolygonInDirection(Tile.YDir)).ToList();

            if (CutPolygons.Count > 0)
            {
                Polygon firstPoly = CutPolygons.First();
                // Smallest YDir projection among the piece's distinct vertices, its bottom level.
                var firstDistance = firstPoly.Contour.SelectMany(line => { return new List<Point>() { line.StartPoint, line.EndPoint }; }).Distinct().OrderBy(point => point.WeightedPositionInDirection(Tile.YDir)).First().WeightedPositionInDirection(Tile.YDir);

                var firstLinesPoints = new List<Point>();


                foreach (Point p in firstPoly.Contour.SelectMany(line => { return new List<Point>() { line.StartPoint, line.EndPoint }; }).Distinct())
                {
                    // The 1e-06 margin absorbs rounding so every vertex on that level is
                    // collected.
                    if (Math.Abs(Math.Abs(p.WeightedPositionInDirection(Tile.YDir)) - Math.Abs(firstDistance)) < 1e-06)
                    {
                        firstLinesPoints.Add(p);
                    }
                }



                foreach (var line in firstPoly.Contour)
                {
                    foreach (var point in firstLinesPoints)
                    {
                        if (Intersection.IsPointOnLineSegment(point, line))
                        {

                            // Direction is a unit vector, so for a unit XDir this is the cosine of
                            // the angle; near 0 is perpendicular and near 1 parallel, while a 45°
                            // edge gives about 0.707 and counts.
                            var dotProduct = Math.Abs(line.Direction.Dot(Tile.XDir));
                            if (dotProduct >= 1e-06 && dotProduct <= 0.999999)
                            {
                                angleCuts++;
                                // Stops checking points for this edge so it counts once; other
                                // bottom edges can still add to the count.
                                break;
                            }
                        }
                    }
                }
                var lastPoly = CutPolygons.Last();

                var lastPolyPoints = lastPoly.Contour.SelectMany(line => { return new List<Point>() { line.StartPoint, line.EndPoint }; }).Distinct().OrderByDescending(point => point.WeightedPositionInDirection(Tile.YDir)).First();

                var lastDistance = lastPolyPoints.WeightedPositionInDirection(Tile.YDir);

                var lastLinesPoints = new List<Point>();

                foreach (Point p in lastPoly.Contour.SelectMany(line => { return new List<Point>() { line.StartPoint, line.EndPoint }; }).Distinct())
                {
                    if (Math.Abs(Math.Abs(p.WeightedPositionInDirection(Tile.YDir)) - Math.Abs(lastDistance)) < 1e-06)
                    {
                        lastLinesPoints.Add(p);
                    }
                }

                foreach (var line in lastPoly.Contour)
                {
                    var FoundOne = false;
                    foreach (var point in lastLinesPoints)
                    {
                        if (Intersection.IsPointOnLineSegment(point, line))
                        {
                            var dotProduct = Math.Abs(line.Direction.Dot(Tile.XDir));
                            if (dotProduct >= 1e-06 && dotProduct <= 0.999999)
                            {
                                angleCuts++;
                                FoundOne = true;
                                break;
                            }
                        }
                    }
                    // Leaves after the first angled edge, so the top piece adds at most one.
                    if (FoundOne) break;
                }



            }
            return angleCuts;
        }
        public static bool HasAngleCut(this IFacadePart part)
        {
            // Runs the full clipping of AngleCutCount on each call.
            return ( part.AngleCutCount() > 0);
        }
    }

}
