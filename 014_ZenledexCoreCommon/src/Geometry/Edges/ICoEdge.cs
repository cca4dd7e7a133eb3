using Zenledex.Core.Common.Geometry.Faces;
using Zenledex.Core.Numerics;

namespace Zenledex.Core.Common.Geometry.Edges
{
    /// <summary>
    ///     An edge can be shared by up to two faces and an edge is already directed. This concept sometimes requires having a
    ///     face or loop specific edge i.e. a directed edge for a given usage. These instances are called Coedges. An edge can
    ///     have up to two coedges.
    /// </summary>
    public interface ICoEdge
    {
        /// <summary>
        ///     Start point of the coedge. This depends on the usage sense.
        /// </summary>
        Point StartPoint { get; }

        /// <summary>
        ///     End point of the coedge. This depends on the usage sense.
        /// </summary>
        Point EndPoint { get; }

        /// <summary>
        ///     Gets the corresponding edge of this coedge.
        /// </summary>
        /// <returns>IEdge.</returns>
        IEdge GetEdge();

        /// <summary>
        ///     Gets the contour of which this edge is a part.
        /// </summary>
        /// <returns>IContour.</returns>
        IContour GetContour();

        /// <summary>
        ///     Gets the corresponding coedge of the other usage of the underlying edge. May return null if there is none.
        /// </summary>
        /// <returns>ICoEdge.</returns>
        ICoEdge GetPartner();

        /// <summary>
        ///     Indicates whether the coedge is used in the direction of the edge or not.
        /// </summary>
        /// <returns>true if coedge is in the same direction as the underlying edge.</returns>
        bool IsInEdgeSense();
    }
}
