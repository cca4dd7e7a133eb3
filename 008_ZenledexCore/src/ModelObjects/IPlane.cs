/*
 * Reference plane feature given as a point and a vector, local or not; AddAndActivateSketch starts
 * a sketch on it.
 */
using Zenledex.Core.Numerics;
using System;

namespace Zenledex.Core.ModelObjects
{
    public interface IPlane : IFeature, IAttributeRef, INamedObject, IConstructionGeo
    {
        ValueTuple<Point, Vector> GetLocalCoords();
        ValueTuple<Point, Vector> GetCoords();
        ISketch AddAndActivateSketch();
    }
}
