/*
 * A straight segment given by its two end points. Transforming maps both ends into a new line, and
 * Create draws it through the sketch tools' AddLine from start to end.
 */
using Zenledex.Core;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;

namespace Zenledex.Sections
{
    /// <summary>
    /// A straight segment from start to end.
    /// </summary>
    public class Line : Segment
    {
        public Line(Point start, Point end)
        {
            StartPoint = start;
            EndPoint = end;
        }

        public override Point StartPoint { get; }
        public override Point EndPoint { get; }

        public override Segment Transform(Matrix matrix) => new Line(StartPoint.Transform(matrix), EndPoint.Transform(matrix));

        public override ISketchSegment Create(ISketchTools sketchTools) => sketchTools.AddLine(StartPoint, EndPoint);
    }
}
