/*
 * Preview of a facade layout. Callers supply tiles, cut lines, contour polygons, a Z offset, start
 * and end line segments and joint lines, then call Update, Show, Hide or Clear.
 */
using Zenledex.FacadeLibrary.Geometry;
using System.Collections.Generic;

namespace Zenledex.FacadeLibrary.Facade.Interface
{
    public interface IFacadePreview
    {
        void Update();
        void Hide();
        void Show();
        void Clear();
        void SetTiles(List<FacadeTile> tiles);
        void SetCuts(List<LineSegment> cuts);
        void SetContour(List<Polygon> contour);
        void SetZOffset(double zOffset);
        void SetStart(LineSegment lineSegment);
        void SetEnd(LineSegment line);
        void SetJointLines(List<IJointLine> jointLines);
    }
}
