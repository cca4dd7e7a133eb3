/*
 * Cylindrical face given by a root point, an axis direction and a radius.
 */
using Zenledex.Core.Numerics;

namespace Zenledex.Core.ModelObjects
{
    public interface ICylinderFace : IFace
    {
        Point GetRoot();
        Vector GetAxis();
        double GetRadius();
    }
}
