/*
 * Toroidal face: its center, axis, and major and minor radii.
 */
using Zenledex.Core.Numerics;

namespace Zenledex.Core.ModelObjects
{
    public interface ITorusFace : IFace
    {
        Point GetCenter();
        Vector GetAxis();
        double GetMajorRadius();
        double GetMinorRadius();
    }
}
