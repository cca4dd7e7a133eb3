/*
 * Presents a sketch contour as an IContour whose edges and edge count come from the sketch. It is
 * not tied to a face, so it reports itself as not outer, returns no face and no vertices, and
 * offers no coedges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.Common.Geometry.Edges;
using Zenledex.Core.Common.Geometry.Faces;
using Zenledex.Core.CompatibilityLayer.Geometry.Edges;
using Zenledex.Core.Wrapper.Sketches;

namespace Zenledex.Core.CompatibilityLayer.Geometry
{
    public class CommonSketchContour : IContour
    {
        public CommonSketchContour(SketchContour sketchContour)
        {
            this.sketchContour = sketchContour;
        }

        private SketchContour sketchContour { get; }

        public bool IsOuter => false;
        public int EdgeCount => sketchContour.GetEdgeCount();

        public IEnumerable<IEdge> GetEdges()
        {
            return sketchContour.GetEdges().Select(CommonEdgeBuilder.EncapsulateEdge);
        }

        public IFace GetFace()
        {
            return null;
        }

        public IEnumerable<IVertex> GetVertices()
        {
            return Enumerable.Empty<IVertex>();
        }

        public IEnumerable<ICoEdge> GetCoEdges()
        {
            // Always throws NotSupportedException, so callers walking coedges must check the
            // contour type first.
            throw new NotSupportedException();
        }
    }
}
