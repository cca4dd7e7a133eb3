/*
 * Straight planar edge that stores its unnormalized direction, end point minus start point,
 * computed at construction.
 */
using Zenledex.Core.Numerics;

namespace Zenledex.NumericalControl.DSTV.GeometryDetection.DataStructures
{
    class PlanarLine : PlanarEdge
    {
        internal Vector directionVector;

        internal PlanarLine(PlanarVertex startVertex, PlanarVertex endVertex) : base(startVertex, endVertex)
        {
            directionVector = endVertex.Point.Subtract(startVertex.Point);
        }
    }
}
