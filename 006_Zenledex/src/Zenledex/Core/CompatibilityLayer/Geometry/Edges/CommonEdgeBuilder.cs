/*
 * Picks the edge adapter by curve type: a line gives CommonLine, a circle gives CommonArc, and any
 * other curve gives a plain CommonEdge.
 */
using Zenledex.Core.Wrapper.Entities;

namespace Zenledex.Core.CompatibilityLayer.Geometry.Edges
{
    public static class CommonEdgeBuilder
    {
        public static CommonEdge EncapsulateEdge(Edge edge)
        {
            var curve = edge.GetCurve();
            if (curve.IsLine)
                return new CommonLine(edge);
            if (curve.IsCircle)
                return new CommonArc(edge);
            else
                return new CommonEdge(edge);
        }
    }
}
