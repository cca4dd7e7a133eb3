/*
 * Represents a straight segment by its end points and a unit direction fixed at construction, and
 * can turn it into a rectangular polygon of given thickness in the plane of two axes.
 */
using Zenledex.Core.Numerics;
using Zenledex.FacadeLibrary.Math;
using System;
using System.Collections.Generic;

namespace Zenledex.FacadeLibrary.Geometry
{
    public class LineSegment
    {
        public readonly Point StartPoint;
        public readonly Point EndPoint;
        /// <summary>
        /// Unit vector from EndPoint toward StartPoint, since it is StartPoint minus EndPoint.
        /// </summary>
        public readonly Vector Direction;
        public Point MidlePoint { get {
                var point = StartPoint;
                return point.Add(EndPoint.ToVector()) * 0.5;
            } }
        public double Length
        {
            get
            {
               return StartPoint.DistanceTo(EndPoint);
            }
            // The setter does nothing; Length is recomputed from the end points on every read.
            private set { }
        }
        public LineSegment(Point startPoint,Point endPoint)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
            Direction = StartPoint - EndPoint;
            Direction =Direction.Normalize();
        }

        /// <summary>
        /// Equals the projection of the midpoint, e.g. ends at 0 and 10 along direction give 5.
        /// </summary>
        public double GetWeightedPositionInDirection(Vector direction)
        {
            var endPointsScalar = EndPoint.ToVector().Dot(direction);
            var startPointScalar = StartPoint.ToVector().Dot(direction);
            return (endPointsScalar+startPointScalar)/2;
        }

        /// <summary>
        /// Builds four closed segments around the line: widthDir lies in the Xdir/Ydir plane across
        /// the line, and corners are offset LineThickness to each side and LineThickness along
        /// Direction.
        /// </summary>
        public static Polygon LineToPolygon(LineSegment line, Vector Ydir , Vector Xdir , double LineThickness)
        {
            var normal = Xdir.Cross(Ydir);
            var widthDir =normal.Cross(line.Direction);

            var pol = new List<LineSegment>() {  new LineSegment(line.StartPoint + (widthDir.Scale(LineThickness)) - (line.Direction.Scale(LineThickness)), line.EndPoint + (widthDir.Scale(LineThickness)) + (line.Direction.Scale(LineThickness))),
                                                new LineSegment(line.EndPoint + (widthDir.Scale(LineThickness)) + (line.Direction.Scale(LineThickness)), line.EndPoint - (widthDir.Scale(LineThickness)) + (line.Direction.Scale(LineThickness))),
                                                new LineSegment(line.EndPoint -  (widthDir.Scale(LineThickness)) + (line.Direction.Scale(LineThickness)), line.StartPoint - (widthDir.Scale(LineThickness)) - (line.Direction.Scale(LineThickness))),
                                                new LineSegment(line.StartPoint - (widthDir.Scale(LineThickness)) - (line.Direction.Scale(LineThickness)), line.StartPoint + (widthDir.Scale(LineThickness)) - (line.Direction.Scale(LineThickness))) };
            return new Polygon(ref pol, Ydir, Xdir, false, 0);
        }
    }

}
