namespace Zenledex.FacadeLibrary.Facade
{
	public partial class FacadeManager
	{
		/// <summary>
		/// Lays the strips over the contour from the start point, moved by StartPointOffset along XDir. Without a
		/// contour there are no strips.
		/// </summary>
		private void CalculateSegmentPositions()
		{
			Segments.Clear();
			if (FacadeContour == null)
			{
				return;
			}
			if (JointLineManager != null)
			{
				FacadeContour.JointLines = JointLineManager.JointLines;
			}
			Segments.AddRange(FacadeSegment.CoverContour(FacadeContour, FacadeContour.Plane.ProjectPointOntoPlane(StartPoint) + FacadeContour.XDir.Scale(StartPointOffset), SketchSettings.IsCreateCuts));
		}
	}
}
