using Zenledex.Core.Numerics;

namespace Zenledex.Core.Common.Geometry.Edges
{
    /// <summary>
    ///     Representation of a line. The line domain is unbounded which means edges are describing which part of the infinite
    ///     line is actually defined.
    /// </summary>
    public interface ILine : IEdge
    {
        /// <summary>
        ///     Gets the root point of the line i.e. a point on the line that is used for parameterization.
        /// </summary>
        Point RootPoint { get; }

        /// <summary>
        ///     Gets the direction of the line.
        /// </summary>
        Vector Direction { get; }
    }
}
