/*
 * Declares a hole pattern, readable either as number triples or as points placed in a given
 * coordinate system.
 */
using System.Collections.Generic;
using Zenledex.Core.Numerics;

namespace Zenledex.Types.Geometry
{
    public interface IHolePattern
    {
        IEnumerable<(double, double, double)> GetParameters();
        IEnumerable<(Point, double)> GetPoints(CoordinateSystem coordinates);
    }
}
