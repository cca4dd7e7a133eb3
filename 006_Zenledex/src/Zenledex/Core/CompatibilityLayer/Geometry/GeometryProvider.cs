/*
 * Creates bodies through the modeler and wraps each one in a CommonBody: boxes, cylinders, and
 * extrusions of existing sheet bodies. Trimmed sheets are not offered and throw instead.
 */
using System.Collections.Generic;
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.Common.Geometry.Edges;
using Zenledex.Core.Common.Geometry.Faces;
using Zenledex.Core.CompatibilityLayer.Geometry.Faces;
using Zenledex.Core.Numerics;
using KL = Zenledex.Core.Wrapper;
using KlCore = Zenledex.Core.Wrapper;

namespace Zenledex.Core.CompatibilityLayer.Geometry
{
    public class GeometryProvider : IGeometryProvider
    {
        public IBody CreateBox(double width, double length, double height)
        {
            return new CommonBody(KL.Modeler.CreateBox(width, length, height));
        }

        public IBody CreateCylinder(double radius, double height)
        {
            // The cylinder always starts at the origin with its axis along +Z; callers move it
            // with ApplyTransform.
            return new CommonBody(KL.Modeler.CreateBodyFromCyl(Point.Zero, Vector.UnitZ, radius, height));
        }

        public IBody CreateExtrudedSheet(IBody sheet, Vector direction, double thickness)
        {
            // Only a CommonBody carries the wrapped body that the modeler needs, so for any other
            // IBody this returns null rather than throwing.
            if (sheet is CommonBody commonSheet)
            {
                return new CommonBody(KL.Modeler.CreateExtrudedBody(commonSheet.Body, direction, thickness));
            }
            else
            {
                return null;
            }
        }

        public IBody CreateTrimmedSheet(Plane plane, List<List<IEdge>> trimmingLoops)
        {
            throw new System.NotSupportedException();
        }
    }
}
