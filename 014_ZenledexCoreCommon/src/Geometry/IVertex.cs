using System.Collections.Generic;
using Zenledex.Core.Common.Geometry.Edges;
using Zenledex.Core.Common.Geometry.Faces;
using Zenledex.Core.Numerics;

namespace Zenledex.Core.Common.Geometry
{
    /// <summary>
    ///     Represents a vertex of a body.
    /// </summary>
    public interface IVertex
    {
        /// <summary>
        ///     Gets the position of a vertex.
        /// </summary>
        Point Point { get; }

        /// <summary>
        ///     Gets all adjacent edges.
        /// </summary>
        /// <returns>IEnumerable containing all adjacent edges.</returns>
        IEnumerable<IEdge> GetAdjacentEdges();

        /// <summary>
        ///     Gets all adjacent faces.
        /// </summary>
        /// <returns>IEnumerable containing all adjacent faces.</returns>
        IEnumerable<IFace> GetAdjacentFaces();
    }
}
