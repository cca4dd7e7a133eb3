/*
 * Picks the face adapter by surface type, testing plane, cylinder, cone and sphere in that order
 * and using a plain CommonFace for any other surface. Each typed constructor tests the same flag
 * again and throws if it does not match.
 */
using Zenledex.Core.Wrapper.Entities;

namespace Zenledex.Core.CompatibilityLayer.Geometry.Faces
{
    public static class CommonFaceBuilder
    {
        public static CommonFace EncapsulateFace(Face face)
        {
            var surface = face.GetSurface();

            if (surface.IsPlane)
            {
                return new CommonPlane(face);
            }

            if (surface.IsCylinder)
            {
                return new CommonCylinder(face);
            }

            if (surface.IsCone)
            {
                return new CommonCone(face);
            }
            
            if (surface.IsSphere)
            {
                return new CommonSphere(face);
            }
            
            return new CommonFace(face);
        }
    }
}
