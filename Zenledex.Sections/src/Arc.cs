/*
 * Describes an arc segment by its centre, end points, rotation axis and sense. It can map all of
 * these through a Matrix and hands itself to the sketch tools to create the matching sketch
 * segment.
 */
using Zenledex.Core;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;

namespace Zenledex.Sections
{
    /// <summary>
    /// A circular arc around an axis through the centre; NegativeDirection means it runs
    /// clockwise (against the axis) from start to end.
    /// </summary>
    public class Arc : Segment
    {
        public Arc(Point center, Point start, Point end, Vector axis, bool negativeDirection)
        {
            CenterPoint = center;
            StartPoint = start;
            EndPoint = end;
            Axis = axis;
            NegativeDirection = negativeDirection;
        }

        public Point CenterPoint { get; }
        public override Point StartPoint { get; }
        public override Point EndPoint { get; }
        public Vector Axis { get; }
        public bool NegativeDirection { get; }
        /// <summary>
        /// Measured from the centre to the start point only.
        /// </summary>
        public double Radius => CenterPoint.DistanceTo(StartPoint);

        /// <summary>
        /// The centre and end points take the matrix's translation and the axis does not.
        /// NegativeDirection is copied unchanged.
        /// </summary>
        public override Segment Transform(Matrix matrix) => new Arc(CenterPoint.Transform(matrix), StartPoint.Transform(matrix),
            EndPoint.Transform(matrix), Axis.Transform(matrix), NegativeDirection);

        /// <summary>
        /// Passes the centre, start, end and sense; the axis is not given to AddArc.
        /// </summary>
        public override ISketchSegment Create(ISketchTools sketchTools) => sketchTools.AddArc(CenterPoint, StartPoint, EndPoint, NegativeDirection);
    }
}
