/*
 * Conical face data from read-only queries: origin, axis, reference direction, radius and angle.
 */
using Zenledex.Core.Numerics;

namespace Zenledex.Core.ModelObjects
{
    public interface IConeFace : IFace
    {
        Point GetOrigin();
        Vector GetAxis();
        Vector GetRefDir();
        double GetRadius();
        double GetAngle();
    }
}
