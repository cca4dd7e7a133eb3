/*
 * Elliptical edge: a center, plus two axis vectors and two radii returned as paired tuples.
 */
using Zenledex.Core.Numerics;
using System;

namespace Zenledex.Core.ModelObjects
{
    public interface IEllipseEdge : IEdge
    {
        Point GetCenter();
        ValueTuple<Vector, Vector> GetAxes();
        ValueTuple<double, double> GetRadii();
    }
}
