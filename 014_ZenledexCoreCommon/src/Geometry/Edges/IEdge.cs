using Zenledex.Core.Common.Geometry.Faces;
using Zenledex.Core.Numerics;
using System.Collections.Generic;

namespace Zenledex.Core.Common.Geometry.Edges
{
    /// <summary>
    ///     An edge represents a one dimensional geometry. 
    /// </summary>
    public interface IEdge
    {
        /// <summary>
        ///     Start vertex of this edge.
        /// </summary>
        IVertex StartVertex { get; }

        /// <summary>
        ///     End vertex of this edge.
        /// </summary>
        IVertex EndVertex { get; }

        /// <summary>
        ///     Underlying parametric curves lower domain bound.
        /// </summary>
        double UMin { get; }

        /// <summary>
        ///     Underlying parametric curves upper domain bound.
        /// </summary>
        double UMax { get; }

        /// <summary>
        ///     Length of this edge curve over the given domain.
        /// </summary>
        double Length { get; }

        /// <summary>
        ///     Evaluates a point along the underlying parametric curve of this edge.
        /// </summary>
        /// <param name="U">Parameter value within the edges’ underlying parametric curve’s domain.</param>
        /// <returns>Point on the edge curve.</returns>
        Point Evaluate(double U);

        /// <summary>
        ///     Evaluates the tangent at a point along the underlying parametric curve of this edge.
        /// </summary>
        /// <param name="U">Parameter value within the edges’ underlying parametric curve’s domain.</param>
        /// <returns>Tangent of the edge curve at the given parameter.</returns>
        Vector EvaluateTangent(double U);

        /// <summary>
        ///     Gets the two faces this edge was trimmed from.
        /// </summary>
        /// <returns>A (possibly empty) tuple of two faces.</returns>
        (IFace, IFace) GetAdjacentFaces();

        /// <summary>
        ///     Comparing two edges for exact equality. 
        /// </summary>
        /// <param name="otherEdge">Other edge to compare to</param>
        /// <param name="resolution">Accuracy of the comparison.</param>
        /// <returns><c>true</c> if this edge is exactly equal to the other.</returns>
        bool IsEqual(IEdge otherEdge, int resolution = 2);

        /// <summary>
        ///     Gets all edges that share a G1-transition with this edge
        /// </summary>
        /// <returns>Edges connected through G1 transitions.</returns>
        IEnumerable<IEdge> GetTangentEdges();
    }
}
