/*
 * Adds part-only queries to IModel: two bounding corner points, the solid bodies as an array, and
 * the material name.
 */
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;
using System;

namespace Zenledex.Core
{
    public interface IPartModel : IModel, IEquatable<IModel>
    {
        ValueTuple<Point, Point> GetBounds();
        IBody[] GetSolidBodies();
        string GetMaterialName();
    }
}
