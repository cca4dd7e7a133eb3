using Zenledex.Core.Numerics;

namespace Zenledex.Core.Common.Geometry.Faces
{
    /// <summary>
    ///     Representation of a spherical patch of faces in a three dimensional body.
    /// </summary>
    public interface ISphericalFace : IFace
    {
        /// <summary>
        ///     Gets the center of the sphere.
        /// </summary>
        Point Center { get; }

        /// <summary>
        ///     Gets the radius of the sphere.
        /// </summary>
        double Radius { get; }
    }
}
