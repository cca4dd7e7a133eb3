/*
 * Adapts a kernel edge to IEdge. Parameter evaluation, tangents, length and reverse evaluation
 * pass straight through, while vertices, adjacent faces and tangent edges are wrapped into adapter
 * types on every access. It is the base class of CommonLine and CommonArc and the fallback for all
 * other curves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.Common.Geometry.Edges;
using Zenledex.Core.Common.Geometry.Faces;
using Zenledex.Core.CompatibilityLayer.Geometry.Faces;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Entities;

namespace Zenledex.Core.CompatibilityLayer.Geometry.Edges
{
    /// <inheritdoc />
    public class CommonEdge : IEdge, IReverseEvaluable
    {
        public CommonEdge(Edge edge)
        {
            Edge = edge;
        }

        /// <summary>
        /// Subclasses and the rest of the assembly reach the kernel edge through this property;
        /// IsEqual also reads it from the other edge.
        /// </summary>
        protected internal Edge Edge { get; protected set; }

        public IVertex StartVertex => new CommonVertex(Edge.GetStartVertex());

        public IVertex EndVertex => new CommonVertex(Edge.GetEndVertex());

        /// <summary>
        /// UMin and UMax each query the edge bounds again.
        /// </summary>
        public double UMin => Edge.GetBounds().uMin;
        public double UMax => Edge.GetBounds().uMax;
        public double Length => Edge.GetLength();

        public Point Evaluate(double U) => Edge.Evaluate(U);

        public Vector EvaluateTangent(double U) => Edge.GetTangent(U);

        public double ReverseEvaluate(Point position)
        {
            return Edge.ReverseEvaluate(position);
        }

        public (IFace, IFace) GetAdjacentFaces()
        {
            var (firstFace, secondFace) = Edge.GetTwoAdjacentFaces();
            return (CommonFaceBuilder.EncapsulateFace(firstFace), CommonFaceBuilder.EncapsulateFace(secondFace));
        }

        public IEnumerable<IEdge> GetTangentEdges()
        {
            return Edge.GetTangentEdges().Select(edge => CommonEdgeBuilder.EncapsulateEdge(edge));
        }

        /// <summary>
        /// Only another CommonEdge can be compared, because the kernel comparison needs the wrapped
        /// edge. The resolution is passed through unchanged and defaults to 2.
        /// </summary>
        public bool IsEqual(IEdge otherEdge, int resolution = 2)
        {
            var commonOtherEdge = otherEdge as CommonEdge;
            if (commonOtherEdge == null)
            {
                throw new ArgumentException("Incompatible type", nameof(otherEdge));
            }

            return Edge.IsEqual(commonOtherEdge.Edge, resolution);
        }
    }
}
