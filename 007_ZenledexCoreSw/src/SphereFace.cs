/*
 * Wraps a face whose surface must be spherical, rejecting any other face at construction, and
 * reads its centre and radius from the surface's sphere parameters.
 */
using Zenledex.Core.Enums;
using Zenledex.Core.Exceptions;
using Zenledex.Core.ModelObjects;
using System;
using System.Runtime.InteropServices;
using SldFace = SolidWorks.Interop.sldworks.Face2;
namespace Zenledex.Core.Sw
{
    public class SphereFace : Face, ISphereFace
    {
        internal SphereFace(SldFace apiFace, ModelDoc context) : base(apiFace, context, ObjectType.SphereFace)
        {
            try
            {
                if (!ApiSurface.IsSphere())
                    throw new ArgumentException("The face is not spherical.");
            }
            catch (ExternalException e) { throw new CadInteropException(e); }
        }

        // SphereParams: center 0 to 2, radius 3.
        private double[] GetParams() => GetSurfaceParams(() => ApiSurface.SphereParams, 4, "SphereParams");

        /// <summary>
        /// The centre is mapped through the component transform, while GetRadius returns the stored
        /// value without any transform.
        /// </summary>
        public Numerics.Point GetCenter() { var p = GetParams(); return new Numerics.Point(p[0], p[1], p[2]).Transform(GetComponentTransform()); }

        public double GetRadius() => GetParams()[3];
    }
}
