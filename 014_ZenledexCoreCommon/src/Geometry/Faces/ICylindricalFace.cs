using Zenledex.Core.Numerics;

namespace Zenledex.Core.Common.Geometry.Faces
{
    /// <summary>
    ///     Representation of a cylindrical patch of faces in a three dimensional body.
    /// </summary>
    public interface ICylindricalFace : IFace
    {
        /// <summary>
        ///     Origin point of the construction geometry.
        /// </summary>
        Point Origin { get; }

        /// <summary>
        ///     Cylinders' axis direction.
        /// </summary>
        Vector Axis { get; }

        /// <summary>
        ///     Radius of the surface.
        /// </summary>
        double Radius { get; }
    }
}
