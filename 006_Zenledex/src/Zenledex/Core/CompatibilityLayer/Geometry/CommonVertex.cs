/*
 * Wraps a kernel vertex so that its position and its neighbouring edges and faces come back as the
 * typed adapters chosen by the edge and face builders.
 */
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.Common.Geometry.Edges;
using Zenledex.Core.Common.Geometry.Faces;
using Zenledex.Core.CompatibilityLayer.Geometry.Edges;
using Zenledex.Core.CompatibilityLayer.Geometry.Faces;
using Zenledex.Core.Wrapper.Entities;
using Point = Zenledex.Core.Numerics.Point;

namespace Zenledex.Core.CompatibilityLayer.Geometry
{
    public class CommonVertex : IVertex
    {
        private Vertex vertex { get; }

        public CommonVertex(Vertex vertex)
        {
            this.vertex = vertex;
        }

        /// <summary>
        /// Read from the vertex on every access.
        /// </summary>
        public Point Point => vertex.GetPoint();

        public IEnumerable<IEdge> GetAdjacentEdges()
        {
            return vertex.GetEdges().Select(CommonEdgeBuilder.EncapsulateEdge);
        }

        public IEnumerable<IFace> GetAdjacentFaces()
        {
            // Each call builds new face adapters, so the results of two calls are different
            // objects.
            return vertex.GetAdjacentFaces().Select(CommonFaceBuilder.EncapsulateFace);
        }
    }
}
