/*
 * Common base of sketch segments such as ISketchArc: owning sketch, end points given locally or
 * globally, deletion, and the auxiliary flag.
 */
using Zenledex.Core.Numerics;
using System;

namespace Zenledex.Core.ModelObjects
{
    public interface ISketchSegment : IModelObject
    {
        ISketch GetSketch();
        void Delete();
        ValueTuple<Point, Point> GetLocalPoints();
        ValueTuple<Point, Point> GetPoints();
        bool IsAuxiliaryGeo();
    }
}
