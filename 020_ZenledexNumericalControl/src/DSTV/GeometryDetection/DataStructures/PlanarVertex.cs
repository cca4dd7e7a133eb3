/*
 * Holds a point projected along a view direction and exposes it in plate coordinates: X is the
 * projected X, and Q is Y for Front and Back views and Z for any other view. AdjacentEdges is a
 * mutable list that GetAdjacentEdges returns as the same instance, so callers share it.
 */
using System;
using System.Collections.Generic;
using Zenledex.Core.Numerics;

namespace Zenledex.NumericalControl.DSTV.GeometryDetection.DataStructures
{
    class PlanarVertex
    {
        private readonly ViewDirection viewDirection;
        private Vector projectionNormal;
        private Point projectedPoint;

        //X-Coordinate is always plate dimension.
        internal double X
        {
            get { return projectedPoint.X; }
            set { projectedPoint.X = value; }
        }

        //Q-coordinate depends on the used view direction.
        internal double Q
        {
            // Return the appropriate dimension component of the projected point
            get
            {
                if (viewDirection != ViewDirection.Front && viewDirection != ViewDirection.Back)
                    return projectedPoint.Z;

                return projectedPoint.Y;
            }
        }

        // The point describing the vertex, projected along the view direction.
        public Point Point
        {
            get { return projectedPoint; }
            // Each component is reduced by itself times the matching projection component, so with
            // projection (0, 1, 0) the point (2, 3, 4) is stored as (2, 0, 4).
            set
            {
                projectedPoint = new Point(value.X - projectionNormal.X * value.X,
                                           value.Y - projectionNormal.Y * value.Y,
                                           value.Z - projectionNormal.Z * value.Z);
            }
        }

        internal List<PlanarEdge> AdjacentEdges = new List<PlanarEdge>();

        internal PlanarVertex(Point vertexPoint, ViewDirection viewDirection)
        {
            this.viewDirection = viewDirection;
            this.projectionNormal = Utility.GetProjectionVectorFromViewDirection(viewDirection);
            Point = vertexPoint;
        }

        internal PlanarVertex(ViewDirection viewDirection)
        {
            this.viewDirection = viewDirection;
            this.projectionNormal = Utility.GetProjectionVectorFromViewDirection(viewDirection);
            // Starts at the origin without applying the projection.
            projectedPoint = Point.Zero;
        }

        /// <summary>
        /// Euclidean distance in the X–Q plane only; the dropped coordinate plays no part.
        /// </summary>
        internal double DistanceTo(PlanarVertex otherVertex)
        {
            return Math.Sqrt(Math.Pow(otherVertex.X - this.X, 2) + Math.Pow(otherVertex.Q - this.Q, 2));
        }

        public IEnumerable<PlanarEdge> GetAdjacentEdges()
        {
            return AdjacentEdges;
        }

    }
}
