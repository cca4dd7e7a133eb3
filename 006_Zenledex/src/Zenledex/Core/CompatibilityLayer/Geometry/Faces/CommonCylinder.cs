/*
 * Wraps a cylindrical face and takes its origin, axis and radius from the surface once at
 * construction.
 */
using System;
using Zenledex.Core.Common.Geometry.Faces;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Entities;

namespace Zenledex.Core.CompatibilityLayer.Geometry.Faces
{
    public class CommonCylinder : CommonFace, ICylindricalFace
    {
        public CommonCylinder(Face face) : base(face)
        {
            // Non-cylindrical surfaces raise an ArgumentException; CommonFaceBuilder tests the
            // same flag before calling.
            if (!face.GetSurface().IsCylinder)
            {
                throw new ArgumentException("Face is not a cylinder", nameof(face));
            }

            var (origin, axis, radius) = face.GetSurface().GetCylinderParams();
            this.Origin = origin;
            this.Axis = axis;
            this.Radius = radius;
        }

        public Point Origin { get; }

        public Vector Axis { get; }

        public double Radius { get; }
    }
}
