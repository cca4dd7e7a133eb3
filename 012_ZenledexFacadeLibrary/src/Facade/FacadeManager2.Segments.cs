namespace Zenledex.FacadeLibrary.Facade
{
    public partial class FacadeManager2
    {
        /// <summary>
        /// Lays the strips over the contour from StartPoint (the orientation's origin; else the contour's bottom
        /// left corner), moved by StartPointOffset along XDir. Without a contour there are no strips.
        /// </summary>
        private void CalculateSegmentPositions()
        {
            Segments.Clear();
            FacadeContour contour = FacadeContourManager?.FacadeContour;
            if (contour == null)
            {
                return;
            }
            Zenledex.Core.Numerics.Point start = contour.Plane.ProjectPointOntoPlane(StartPoint ?? contour.BottomLeft);
            Segments.AddRange(FacadeSegment.CoverContour(contour, start + contour.XDir.Scale(StartPointOffset), SketchSettings?.IsCreateCuts ?? true));
        }
    }
}
