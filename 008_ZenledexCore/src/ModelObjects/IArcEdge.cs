/*
 * Circular-arc edge geometry on top of IEdge: center point, axis vector and radius.
 */
using Zenledex.Core.Numerics;

namespace Zenledex.Core.ModelObjects
{
    public interface IArcEdge : IEdge
    {
        Point GetCenter();
        Vector GetAxis();
        double GetRadius();
    }
}
