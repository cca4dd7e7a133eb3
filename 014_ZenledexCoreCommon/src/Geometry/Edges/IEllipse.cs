using Zenledex.Core.Numerics;

namespace Zenledex.Core.Common.Geometry.Edges
{
    /// <summary>
    ///     Representation of an ellipse, i.e. a partial ellipse or ellipse.
    /// </summary>
    public interface IEllipse : IEdge
    {
        /// <summary>
        ///     Gets the center of the ellipse.
        /// </summary>
        Point Center { get; }

        /// <summary>
        ///     Gets the ellipses' major radius:
        ///     When the major radius is larger than the minor radius, the major axis is parallel to the first direction of
        ///     parameterization.
        ///     When the major radius is smaller than the minor radius, the major axis is parallel to the second direction of
        ///     parameterization.
        ///     However, this cannot be guaranteed based on the second radius alone since it may be equal to the other radius.
        /// </summary>
        double MajorRadius { get; }

        /// <summary>
        ///     Gets the ellipses' minor radius:
        ///     When the minor radius is smaller than the major radius, the minor axis is parallel to the second direction of
        ///     parameterization.
        ///     When the minor radius is larger than the major radius, the minor axis is parallel to the first direction of
        ///     parameterization.
        ///     See <see cref="MajorRadius" /> for additional information.
        ///     However, this cannot be guaranteed based on the second radius alone since it may be equal to the other radius.
        /// </summary>
        double MinorRadius { get; }

        /// <summary>
        ///     Gets the direction of the ellipses' major axis.
        /// </summary>
        Vector MajorAxis { get; }

        /// <summary>
        ///     Gets the direction of the ellipses' minor axis.
        /// </summary>
        Vector MinorAxis { get; }
    }
}
