using System.Collections.Generic;
using Zenledex.Core.Common.Geometry.Edges;
using Zenledex.Core.Common.Geometry.Faces;

namespace Zenledex.Core.Common.Geometry
{
    /// <summary>
    ///     Represents a contour or loop of a face consisting of a closed tuple of edges.
    /// </summary>
    public interface IContour
    {
        /// <summary>
        ///     Flag whether this loop is the outermost loop of a face.
        /// </summary>
        /// <remarks>A face can have zero or one outer loop but any number of inner loops.</remarks>
        bool IsOuter { get; }

        /// <summary>
        ///     Gets the number of edges this loop consists of.
        /// </summary>
        int EdgeCount { get; }

        /// <summary>
        ///     Gets all vertices of this contour.
        /// </summary>
        /// <returns>IEnumerable of all vertices.</returns>
        IEnumerable<IVertex> GetVertices();

        /// <summary>
        ///     Gets all edges of this contour.
        /// </summary>
        /// <returns>IEnumerable of all edges.</returns>
        IEnumerable<IEdge> GetEdges();

        /// <summary>
        ///     Gets all coedges of this contour. Coedges correspond to one directed usage of an edge within a contour.
        /// </summary>
        /// <returns>IEnumerable of all coedges.</returns>
        IEnumerable<ICoEdge> GetCoEdges();

        /// <summary>
        ///     Gets the face of which the contour is a part.
        /// </summary>
        /// <returns>IFace.</returns>
        IFace GetFace();
    }
}
