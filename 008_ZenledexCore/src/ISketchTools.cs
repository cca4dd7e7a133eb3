/*
 * Draws sketch entities and is obtained from ISketch.GetSketchTools. Every method except
 * Add3DCircle has an optional local flag that defaults to false; Add3DCircle takes a plane
 * instead. Circles and arcs both come back as ISketchArc.
 */
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;

namespace Zenledex.Core
{
    public interface ISketchTools
    {
        bool AuxiliaryGeo { get; set; }
        ISketchLine AddLine(Point start, Point end, bool local = false);
        ISketchPoint AddPoint(Point point, bool local = false);
        ISketchArc AddCircle(Point center, double radius, bool local = false);
        ISketchArc Add3DCircle(Point center, double radius, Plane sketchPlane);
        ISketchArc AddArc(Point center, Point start, Point end, bool clockwise, bool local = false);
    }
}
