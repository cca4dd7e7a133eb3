/*
 * Preview of an edge sheet. Callers pass in planes, points, element length, the cut-at-end flag
 * and placement data through setters, then call Update, Show, Hide or Clear.
 */
using Zenledex.Core.Numerics;

namespace Zenledex.FacadeLibrary.EdgeSheet.Interface
{
    public interface IEdgeSheetPreview
    {
        void Update();
        void Hide();
        void Show();
        void Clear();
        void SetFirstPlane(Plane? plane);
        void SetSecondPlane(Plane? plane);
        void SetStartPoint(Point? point);
        void SetEndPoint(Point? point);
        double ElementLength { set; }
        bool IsCutAtEnd { set; }
        PlacementData PlacementData { get; set; }
    }
}
