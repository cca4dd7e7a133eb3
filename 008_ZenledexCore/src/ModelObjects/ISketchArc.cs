/*
 * Sketch arc or circle, since AddCircle and AddArc both return it, with its center, radius, normal
 * and winding direction.
 */
using Zenledex.Core.Numerics;

namespace Zenledex.Core.ModelObjects
{
    public interface ISketchArc : ISketchSegment
    {
        Point GetLocalCenter();
        Point GetCenter();
        double GetRadius();
        Vector GetLocalNormal();
        Vector GetNormal();
        bool IsClockwise();
    }
}
