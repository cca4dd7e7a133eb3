/*
 * Axis feature described by a pair of points, given by GetLocalPoints or GetPoints.
 */
using Zenledex.Core.Numerics;
using System;

namespace Zenledex.Core.ModelObjects
{
    public interface IAxis : IFeature, IConstructionGeo
    {
        ValueTuple<Point, Point> GetLocalPoints();
        ValueTuple<Point, Point> GetPoints();
    }
}
