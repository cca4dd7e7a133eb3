using Zenledex.Core.Numerics;

namespace Zenledex.Core.Common.Geometry.Edges
{
    /// <summary>
    ///     Opposite to parameter based evaluation of a curve.
    /// </summary>
    public interface IReverseEvaluable
    {
        /// <summary>
        ///     Reverse evaluates a point along the underlying parametric curve of this edge.
        /// </summary>
        /// <param name="position">Position on the parametric curve.</param>
        /// <returns>Parameter value within the edges’ underlying parametric curve’s domain.</returns>
        double ReverseEvaluate(Point position);
    }
}
