using Zenledex.Core.Numerics;

namespace Zenledex.Core.Common.Geometry.Edges
{
    /// <summary>
    ///     Representation of an arc, i.e. a partial circle or circle.
    /// </summary>
    public interface IArc : IEdge
    {
        /// <summary>
        ///     Flag indicating that this arc is a closed circle.
        /// </summary>
        bool IsCircle { get; }

        /// <summary>
        ///     Gets the center of this arc.
        /// </summary>
        Point Center { get; }

        /// <summary>
        ///     Gets the radius of this arc.
        /// </summary>
        double Radius { get; }
    }
}
