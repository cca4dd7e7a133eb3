/*
 * Wraps a conical face. Origin, axis, radius, half angle and reference direction are read from its
 * surface once at construction and exposed as fixed properties.
 */
using System;
using Zenledex.Core.Common.Geometry.Faces;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Entities;

namespace Zenledex.Core.CompatibilityLayer.Geometry.Faces
{
    public class CommonCone : CommonFace, IConicalFace
    {
        public CommonCone(Face face) : base(face)
        {
            // Rejects any face whose surface is not a cone with an ArgumentException;
            // CommonFaceBuilder tests the same flag before calling.
            if (!face.GetSurface().IsCone)
            {
                throw new ArgumentException("Face is not a cone", nameof(face));
            }

            (Point origin, Vector axis, double radius, double halfAngle, Vector referenceDirection) =
                face.GetSurface().GetConeParams();
            this.Origin = origin;
            this.Axis = axis;
            this.Radius = radius;
            this.HalfAngle = halfAngle;
            this.ReferenceDirection = referenceDirection;
        }

        public double HalfAngle { get; }

        public Point Origin { get; }

        public Vector Axis { get; }

        public Vector ReferenceDirection { get; }

        public double Radius { get; }
    }
}
