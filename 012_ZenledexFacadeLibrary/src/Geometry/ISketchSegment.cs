/*
 * Common contract for sketch segments: evaluate position and tangent, alone or together, at a
 * parameter. It also gives parameter bounds and end points, reports its segment type, converts to
 * line or arc form, and saves to XML.
 */
using Zenledex.Core.Numerics;
using System.Xml.Linq;

namespace Zenledex.FacadeLibrary.Geometry
{
    public interface ISketchSegment
    {
        Point EvaluatePosition(double uParameter);
        Vector EvaluateTangent(double uParameter);
        (Point, Vector) Evaluate(double uParameter);
        (double, double) GetBounds();
        SketchSegmentType SketchSegmentType { get; }
        (Point, Point) GetPoints();
        ISketchLine ToSketchLine();
        ISketchArc ToSketchArc();
        XElement SaveElement { get; }
    }
}
