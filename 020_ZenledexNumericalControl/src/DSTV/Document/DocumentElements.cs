/*
 * Declares the dimension reference choices, where Top, Bottom and Symmetry are aliases sharing
 * their edge values, and a string lookup by key for custom properties.
 */
using Zenledex.Core.Common.Geometry.Faces;
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.Numerics;
using Zenledex.NumericalControl.Debug;

namespace Zenledex.NumericalControl.DSTV.Document
{
    public enum DimensionReference
    {
        None,
        TopEdge,
        BottomEdge,
        SymmetricAxis,
        Top = TopEdge,
        Bottom = BottomEdge,
        Symmetry = SymmetricAxis
    }

    public interface ICustomPropertyProvider
    {
        string GetCustomProperty(string key);
    }
}
