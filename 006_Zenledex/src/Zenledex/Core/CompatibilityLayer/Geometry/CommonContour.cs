/*
 * Presents a face loop as an IContour. Its edges, vertices and coedges become adapter types, and
 * its face becomes the typed face chosen by CommonFaceBuilder. The loop is either given directly
 * or found from a sketch contour through its first edge's first coedge.
 */
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.Common.Geometry.Edges;
using Zenledex.Core.Common.Geometry.Faces;
using Zenledex.Core.CompatibilityLayer.Geometry.Edges;
using Zenledex.Core.CompatibilityLayer.Geometry.Faces;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Core.Wrapper.Sketches;
using Point = Zenledex.Core.Numerics.Point;

namespace Zenledex.Core.CompatibilityLayer.Geometry
{
    public class CommonContour : IContour
    {
        public CommonContour(Loop loop)
        {
            this.loop = loop;
        }

        /// <summary>
        /// Finds the loop through the first edge and that edge's first coedge. If the contour, the
        /// edge list or the coedge is null or empty at any step, the loop stays null.
        /// </summary>
        public CommonContour(SketchContour sketchContour)
        {
            var edge = sketchContour?.GetEdges()?.FirstOrDefault();
            var coedge = edge?.GetCoEdges()?.FirstOrDefault();
            loop = coedge?.GetLoop();
        }

        private Loop loop { get; }

        public bool IsOuter => loop.IsOuter();
        public int EdgeCount => loop.GetEdgeCount();

        public IEnumerable<IEdge> GetEdges()
        {
            return loop.GetEdges().Select(CommonEdgeBuilder.EncapsulateEdge);
        }

        public IFace GetFace()
        {
            return CommonFaceBuilder.EncapsulateFace(loop.GetFace());
        }

        public IEnumerable<IVertex> GetVertices()
        {
            return loop.GetVertices().Select(vertex => new CommonVertex(vertex));
        }

        public IEnumerable<ICoEdge> GetCoEdges()
        {
            return loop.GetCoEdges().Select(coedge => new CommonCoEdge(coedge));
        }
    }
}
