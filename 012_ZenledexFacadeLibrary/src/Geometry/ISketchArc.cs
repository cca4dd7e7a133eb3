/*
 * Circular sketch arc with start and end points, a center and a radius.
 */
using Zenledex.Core.Numerics;

namespace Zenledex.FacadeLibrary.Geometry
{
    public interface ISketchArc : ISketchSegment
    {
        Point StartPoint { get; }
        Point EndPoint { get; }
        Point Center { get; }
        double Radius { get; }
    }
}
