/*
 * Planar contour edge that also keeps its center vertex and a radius, computed once as the
 * distance from the center to the start point.
 */
namespace Zenledex.NumericalControl.DSTV.GeometryDetection.DataStructures
{
    class PlanarArc : PlanarEdge
    {
        internal PlanarVertex Center;
        internal double radius;


        internal PlanarArc(PlanarVertex startVertex, PlanarVertex endVertex, PlanarVertex center) :
            base(startVertex, endVertex)
        {
            this.Center = center;
            radius = center.Point.Subtract(startVertex.Point).Length();
        }

    }
}
