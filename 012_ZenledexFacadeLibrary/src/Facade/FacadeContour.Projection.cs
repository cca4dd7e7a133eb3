using Zenledex.Core.Numerics;
using Zenledex.FacadeLibrary.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.FacadeLibrary.Facade
{
    public partial class FacadeContour
    {
        /// <summary>
        /// Stores the polygon as the outline, every point projected onto the facade plane.
        /// </summary>
        private void ProjectPointsOnPlane(Polygon polygon)
        {
            List<LineSegment> lines = polygon.Contour.Select(L => new LineSegment(Plane.ProjectPointOntoPlane(L.StartPoint), Plane.ProjectPointOntoPlane(L.EndPoint))).ToList();
            outline = new Polygon(ref lines, YDir, XDir);
        }

        /// <summary>
        /// BottomLeft and TopRight are the lowest and highest corners of the outline along XDir and YDir;
        /// BoundingBox is the rectangle between them.
        /// </summary>
        private void CalculateBoundingBox()
        {
            (Point bottomLeft, Point topRight) = outline.GetBoundingBox(XDir, YDir);
            BottomLeft = bottomLeft;
            TopRight = topRight;
            Point topLeft = bottomLeft + YDir.Scale(BoundingBoxHeight);
            Point bottomRight = bottomLeft + XDir.Scale(BoundingBoxWidth);
            List<LineSegment> box = new List<LineSegment> { new LineSegment(bottomLeft, bottomRight), new LineSegment(bottomRight, topRight), new LineSegment(topRight, topLeft), new LineSegment(topLeft, bottomLeft) };
            BoundingBox = new Polygon(ref box, YDir, XDir);
        }
    }
}
