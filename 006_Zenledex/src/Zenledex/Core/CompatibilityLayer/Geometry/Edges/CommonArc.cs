/*
 * Wraps an edge whose curve is a circle and keeps the circle's center and radius, read at
 * construction. The same type serves both partial arcs and full circles.
 */
using System;
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.Common.Geometry.Edges;
using Zenledex.Core.CompatibilityLayer.Geometry.Faces;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Entities;

namespace Zenledex.Core.CompatibilityLayer.Geometry.Edges
{
    public class CommonArc : CommonEdge, IArc
    {
        public CommonArc(Edge edge) : base(edge)
        {
            // Rejects any non-circular curve with an ArgumentException, so build arcs through
            // CommonEdgeBuilder.
            if (!edge.GetCurve().IsCircle)
            {
                throw new ArgumentException("Edge is not an arc", nameof(edge));
            }

            var (center, axis, radius) = edge.GetCurve().GetCircleParams();
            this.Center = center;
            this.Radius = radius;
        }

        /// <inheritdoc />
        public bool IsCircle => this.Edge.IsFullCircle();

        public Point Center { get; }

        public double Radius { get; }
    }
}
