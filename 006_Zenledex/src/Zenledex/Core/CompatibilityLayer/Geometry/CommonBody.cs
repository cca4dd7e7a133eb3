/*
 * Adapts a wrapper body to the IBody interface. Queries and transforms go straight to the wrapped
 * body, while edges, faces and vertices come back through the edge and face builders, so callers
 * see typed lines, arcs, planes and so on. Boolean operations and copies produce new CommonBody
 * instances. The bounding box is built from six extreme-point queries and falls back to the body's
 * own bounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.Common.Geometry.Edges;
using Zenledex.Core.Common.Geometry.Faces;
using Zenledex.Core.CompatibilityLayer.Geometry.Edges;
using Zenledex.Core.CompatibilityLayer.Geometry.Faces;
using Zenledex.Core.Numerics;
using KlCore = Zenledex.Core.Wrapper;
using KL = Zenledex.Core.Wrapper;

namespace Zenledex.Core.CompatibilityLayer.Geometry
{
    /// <inheritdoc />
    public class CommonBody : IBody
    {
        public CommonBody(KL.Body body)
        {
            Body = body;
        }

        /// <summary>
        /// The wrapped body. Every member here reads it, and PerformOperation also reads it from
        /// the tool body.
        /// </summary>
        public KL.Body Body { get; }

        public void ApplyTransform(Matrix transformation)
        {
            // Passes the matrix straight to the wrapped body and returns nothing, unlike Copy,
            // which returns a new adapter.
            Body.ApplyTransform(transformation);
        }

        public IBody Copy()
        {
            return new CommonBody(Body.Copy());
        }

        public string Name
        {
            get => Body.Name;
            set
            {
            }
        }

        /// <summary>
        /// Each coordinate of the box comes from its own extreme-point query. The minimum X is the
        /// X of the body's farthest point in direction -X, and the maximum X is the X of its
        /// farthest point in +X; Y and Z work the same way, so six queries in all. If any of them
        /// throws, the whole result comes from Body.GetBounds() instead.
        /// </summary>
        public (Point lowestPoint, Point highestPoint) GetBoundingBox()
        {
            try
            {
                Point minPoint = new Point
                {
                    X = Body.GetExtremePoint(Vector.UnitX.Scale(-1.0)).Value.X,
                    Y = Body.GetExtremePoint(Vector.UnitY.Scale(-1.0)).Value.Y,
                    Z = Body.GetExtremePoint(Vector.UnitZ.Scale(-1.0)).Value.Z
                };
                
                Point maxPoint = new Point
                {
                    X = Body.GetExtremePoint(Vector.UnitX).Value.X,
                    Y = Body.GetExtremePoint(Vector.UnitY).Value.Y,
                    Z = Body.GetExtremePoint(Vector.UnitZ).Value.Z
                };
                
                return (minPoint, maxPoint);
            }
            catch (Exception)
            {
                return Body.GetBounds();
            }
        }

        public IEnumerable<IEdge> GetEdges()
        {
            return Body.GetEdges().Select(CommonEdgeBuilder.EncapsulateEdge);
        }

        public IEnumerable<IFace> GetFaces()
        {
            return Body.GetFaces().Select(CommonFaceBuilder.EncapsulateFace);
        }

        public IEnumerable<IVertex> GetVertices()
        {
            return Body.GetVertices().Select(vertex => new CommonVertex(vertex));
        }

        /// <summary>
        /// The tool body must be a CommonBody because the kernel operation needs its wrapped body;
        /// any other IBody gives an ArgumentException. The result is an array because the operation
        /// may yield several bodies.
        /// </summary>
        public IBody[] PerformOperation(IBody toolBody, BodyOperationType operationType)
        {
            var commonToolBody = toolBody as CommonBody;
            if (commonToolBody == null)
            {
                throw new ArgumentException("Incompatible type", nameof(toolBody));
            }

            // Starts as add, so an operation value that the switch below does not match runs as a
            // union.
            var kType = SolidWorks.Interop.swconst.swBodyOperationType_e.SWBODYADD;

            switch (operationType)
            {
                case BodyOperationType.Union:
                    kType = SolidWorks.Interop.swconst.swBodyOperationType_e.SWBODYADD;
                    break;
                case BodyOperationType.Difference:
                    kType = SolidWorks.Interop.swconst.swBodyOperationType_e.SWBODYCUT;
                    break;
                case BodyOperationType.Intersection:
                    kType = SolidWorks.Interop.swconst.swBodyOperationType_e.SWBODYINTERSECT;
                    break;
            }
            
            var newBody = Body.PerformOperation(commonToolBody.Body, kType).Select(body=>new CommonBody(body) as IBody).ToArray();
            return newBody;
        }
    }
}
