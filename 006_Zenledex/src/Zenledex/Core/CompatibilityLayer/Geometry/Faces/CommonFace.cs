/*
 * Adapts a kernel face to IFace. Area and point evaluation go straight to the face, contours and
 * edges come back as adapters, and line intersection keeps only the surface hits that lie on the
 * face itself. The parameter bounds are read once, in the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.Common.Geometry;
using Zenledex.Core.Common.Geometry.Edges;
using Zenledex.Core.Common.Geometry.Faces;
using Zenledex.Core.CompatibilityLayer.Geometry.Edges;
using Zenledex.Core.CompatibilityLayer.Geometry.Tesselation;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Core.Wrapper.Entities;

namespace Zenledex.Core.CompatibilityLayer.Geometry.Faces
{
    public class CommonFace : IFace
    {
        /// <summary>
        /// Kernel object of face.
        /// </summary>
        internal Face face { get; }

        /// <summary>
        /// U and V bounds of face.
        /// </summary>
        internal FaceBounds bounds { get; }


        public CommonFace(Face face)
        {
            this.face = face;
            this.bounds = face.GetBounds();
        }

        public double UMin => bounds.uMin;
        public double UMax => bounds.uMax;
        public double VMin => bounds.vMin;
        public double VMax => bounds.vMax;
        public double Area => face.Area;

        public (Point, Vector) Evaluate(double U, double V)
        {
            return face.Evaluate(U, V);
        }

        public IEnumerable<IContour> GetContours()
        {
            return face.GetLoops().Select(loop => new CommonContour(loop));
        }

        public IEnumerable<IEdge> GetEdges()
        {
            return face.GetEdges().Select(CommonEdgeBuilder.EncapsulateEdge);
        }

        /// <summary>
        /// The line is intersected with the whole surface, so hits beyond the face boundary are
        /// dropped: a point is kept only if its closest point on the face lies within 1e-06 of it.
        /// For example, a segment that crosses the plane of a 10 by 10 planar face 5 units beyond
        /// one edge hits the surface, but it lies 5 away from the face and is removed.
        /// </summary>
        public List<Point> IntersectLine(Point start, Point end)
        {
            var line = Modeler.CreateTrimmedLine(start, end);
            var points = face.GetSurface().IntersectCurve(line).Where(point =>
                face.GetClostestPoint(point).DistanceTo(point) < 1e-06);
            return points.ToList();
        }
    }
}
