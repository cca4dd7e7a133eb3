/*
 * Wraps an edge whose curve is a line and keeps the line's root point and direction, read once
 * when the object is built.
 */
using System;
using Zenledex.Core.Common.Geometry.Edges;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Entities;

namespace Zenledex.Core.CompatibilityLayer.Geometry.Edges
{
    public class CommonLine : CommonEdge, ILine
    {
        public CommonLine(Edge edge) : base(edge)
        {
            // Rejects non-line curves with an ArgumentException; CommonEdgeBuilder tests the same
            // flag before calling.
            if (!edge.GetCurve().IsLine)
            {
                throw new ArgumentException("Edge is not a line", nameof(edge));
            }
            
            var (rootPoint, direction) = edge.GetCurve().GetLineParams();
            this.RootPoint = rootPoint;
            this.Direction = direction;
        }

        public Point RootPoint { get; }

        public Vector Direction { get; }
    }
}
