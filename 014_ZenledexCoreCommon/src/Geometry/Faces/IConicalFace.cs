using Zenledex.Core.Numerics;

namespace Zenledex.Core.Common.Geometry.Faces
{
    /// <summary>
    ///     Representation of a conical patch of faces in a three dimensional body.
    /// </summary>
    public interface IConicalFace : IFace
    {
        /// <summary>
        ///     Origin point of the construction geometry.
        /// </summary>
        Point Origin { get; }

        /// <summary>
        ///     Conical axis direction.
        /// </summary>
        Vector Axis { get; }

        /// <summary>
        ///     Defines a direction within the n-1 parameter.
        /// </summary>
        Vector ReferenceDirection { get; }

        /// <summary>
        ///     Gets the cone surfaces radius at the surfaces' origin.
        /// </summary>
        double Radius { get; }

        /// <summary>
        ///     Gets the cone surfaces' half angle (angle between surface and axis).
        /// </summary>
        double HalfAngle { get; }
    }
}
