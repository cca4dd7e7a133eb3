/*
 * Wraps a kernel coedge and leads from it to its edge, to its loop as a CommonContour and to its
 * partner coedge, wrapping each one fresh on every call.
 */
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.Common.Geometry.Edges;
using Zenledex.Core.CompatibilityLayer.Geometry.Faces;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Entities;

namespace Zenledex.Core.CompatibilityLayer.Geometry.Edges
{
    public class CommonCoEdge : ICoEdge
    {
        /// <summary>
        /// StartPoint and EndPoint each fetch both points from the coedge again and keep one of the
        /// pair.
        /// </summary>
        public Point StartPoint => coEdge.GetPoints().Item1;
        public Point EndPoint => coEdge.GetPoints().Item2;

        private CoEdge coEdge { get; set; }


        public CommonCoEdge(CoEdge coEdge)
        {
            this.coEdge = coEdge;
        }

        public IEdge GetEdge()
        {
            return CommonEdgeBuilder.EncapsulateEdge(coEdge.GetEdge());
        }

        public IContour GetContour()
        {
            return new CommonContour(coEdge.GetLoop());
        }

        public ICoEdge GetPartner()
        {
            return new CommonCoEdge(coEdge.GetParter());
        }

        public bool IsInEdgeSense()
        {
            return coEdge.IsInEdgeSense();
        }
    }
}
