using Zenledex.Core.Numerics;

namespace Zenledex.Core.Common.Geometry.Tesselation
{
    /// <summary>
    ///     Representation of a tesselated face i.e. a triangle. The property <see cref="Corners" /> holds the three corner
    ///     points of the facet, that are usually in counterclockwise order seen from outside the body.
    /// </summary>
    public interface IFacet
    {
        /// <summary>
        ///     <c>Tuple</c> consisting of the three corner points of this facet.
        /// </summary>
        (Point first, Point second, Point third) Corners { get; }

        /// <summary>
        ///     The facet normal.
        /// </summary>
        Vector Normal { get; }

        /// <summary>
        ///     Creates a sheet body out of this facet.
        /// </summary>
        /// <returns>A <c>IBody</c> representing a sheet.</returns>
        IBody CreateSheet();
    }
}
