/*
 * Straight sketch segment with start and end points, a direction vector and a length.
 */
using Zenledex.Core.Numerics;

namespace Zenledex.FacadeLibrary.Geometry
{
    public interface ISketchLine : ISketchSegment
    {
        Point StartPoint { get; }
        Point EndPoint { get; }
        Vector Direction { get; }
        double Length { get; }
    }
}
