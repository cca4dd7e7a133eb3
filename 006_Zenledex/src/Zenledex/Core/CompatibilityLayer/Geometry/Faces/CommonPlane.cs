/*
 * Wraps a planar face, using its centroid as the root point together with the face normal; both
 * are read once when the object is built.
 */
using System;
using Zenledex.Core.Common.Geometry.Faces;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Entities;

namespace Zenledex.Core.CompatibilityLayer.Geometry.Faces
{
    public class CommonPlane : CommonFace, IPlaneFace
    {
        public CommonPlane(Face face) : base(face)
        {
            // Non-planar surfaces raise an ArgumentException.
            if (!face.GetSurface().IsPlane)
            {
                throw new ArgumentException("Face is not planar", nameof(face));
            }

            RootPoint = face.GetCentroid(false).Value;
            this.Normal = face.Normal;
        }

        public Point RootPoint { get; }
        public Vector Normal { get; }
    }
}
