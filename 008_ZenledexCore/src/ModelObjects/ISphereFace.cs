/*
 * Spherical face described by its center point and radius.
 */
using Zenledex.Core.Numerics;

namespace Zenledex.Core.ModelObjects
{
    public interface ISphereFace : IFace
    {
        Point GetCenter();
        double GetRadius();
    }
}
