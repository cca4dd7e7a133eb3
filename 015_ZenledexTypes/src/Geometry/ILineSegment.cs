/*
 * Declares a straight segment by its end points, its length and its direction vector.
 */
using Zenledex.Core.Numerics;

namespace Zenledex.Types.Geometry
{
    public interface ILineSegment
    {
        Point Start { get; }
        Point End { get; }
        double Length { get; }
        Vector Direction { get; }
    }
}
