/*
 * Wraps a spherical face and reads its center and radius from the surface once at construction.
 */
using System;
using Zenledex.Core.Common.Geometry.Faces;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Entities;

namespace Zenledex.Core.CompatibilityLayer.Geometry.Faces
{
    public class CommonSphere : CommonFace, ISphericalFace
    {
        public CommonSphere(Face face) : base(face)
        {
            // Rejects any non-spherical surface with an ArgumentException; CommonFaceBuilder tests
            // the same flag before calling.
            if (!face.GetSurface().IsSphere)
            {
                throw new ArgumentException("Face is not a sphere", nameof(face));
            }

            (Point center, double radius) = face.GetSurface().GetSphereParams();
            this.Center = center;
            this.Radius = radius;
        }

        public Point Center { get; }

        public double Radius { get; }
    }
}
