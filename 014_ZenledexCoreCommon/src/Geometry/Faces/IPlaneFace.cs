using Zenledex.Core.Numerics;

namespace Zenledex.Core.Common.Geometry.Faces
{
    /// <summary>
    ///     Representation of a planar patch of faces in a three dimensional body.
    /// </summary>
    public interface IPlaneFace : IFace
    {
        /// <summary>
        ///     Gets the root point of this plane i.e. a point on the plane that is used for parameterization.
        /// </summary>
        Point RootPoint { get; }

        /// <summary>
        ///     Gets the normal of this plane.
        /// </summary>
        Vector Normal { get; }
    }
}
