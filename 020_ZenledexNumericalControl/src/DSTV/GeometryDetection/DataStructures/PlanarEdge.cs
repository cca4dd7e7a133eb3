/*
 * Base for planar contour edges, holding the start and end vertices that line and arc edges share.
 */
namespace Zenledex.NumericalControl.DSTV.GeometryDetection.DataStructures
{
    abstract class PlanarEdge
    {
        internal PlanarVertex StartVertex { get; set; }
        internal PlanarVertex EndVertex { get; set; }

        internal PlanarEdge(PlanarVertex startVertex, PlanarVertex endVertex)
        {
            StartVertex = startVertex;
            EndVertex = endVertex;
        }
    }
}
