using System.Collections.Generic;
using System.ComponentModel;
using Zenledex.FacadeLibrary.Facade.Interface;
using Zenledex.FacadeLibrary.Geometry;

namespace Zenledex.FacadeLibrary.Facade
{
    /// <summary>
    /// Builds the facade contour from the orientation (LengthDirection up, WidthDirection across), the contour
    /// selection and the sketch settings, and builds it again whenever one of them changes.
    /// </summary>
    public class FacadeContourManager : INotifyPropertyChanged
    {
        private readonly IFacadeOrientation facadeOrientation;
        private readonly IFacadeContourSelection facadeContourSelection;
        private readonly SketchSettings sketchSettings;
        private readonly IJointLineManager jointLineManager;
        private FacadeContour facadeContour;

        public event PropertyChangedEventHandler PropertyChanged;

        public FacadeContour FacadeContour
        {
            get => facadeContour;
            set
            {
                facadeContour = value;
                OnPropertyChanged(nameof(FacadeContour));
            }
        }

        /// <summary>
        /// The bottom edge of the contour's bounding box, along XDir.
        /// </summary>
        public LineSegment BoundaryLine { get; private set; }

        public FacadeContourManager(IFacadeOrientation facadeOrientation, IFacadeContourSelection facadeContourSelection, SketchSettings sketchSettings, IJointLineManager jointLineManager)
        {
            this.facadeOrientation = facadeOrientation;
            this.facadeContourSelection = facadeContourSelection;
            this.sketchSettings = sketchSettings ?? new SketchSettings();
            this.jointLineManager = jointLineManager;
            if (facadeOrientation != null) facadeOrientation.PropertyChanged += (sender, e) => UpdateFacadeContour(true);
            if (facadeContourSelection != null) facadeContourSelection.PropertyChanged += (sender, e) => UpdateFacadeContour(true);
            this.sketchSettings.PropertyChanged += (sender, e) => UpdateFacadeContour(true);
        }

        /// <summary>
        /// Builds the contour once the orientation is complete and at least three contour lines are selected;
        /// before that the previous contour stays. Openings are left out unless IsCreateCuts is set. With
        /// notify set, FacadeContour and BoundaryLine report the change.
        /// </summary>
        public void UpdateFacadeContour(bool notify)
        {
            if (facadeOrientation == null || !facadeOrientation.IsComplete || facadeContourSelection == null || facadeContourSelection.ContourSelection.Count < 3)
            {
                return;
            }
            List<LineSegment> innerLines = sketchSettings.IsCreateCuts && facadeContourSelection.InnergeometrySelection != null ? facadeContourSelection.InnergeometrySelection : new List<LineSegment>();
            var contour = new FacadeContour(facadeContourSelection.ContourSelection, innerLines, facadeOrientation.LengthDirection.Value, facadeOrientation.WidthDirection.Value, sketchSettings.NormalOffset);
            if (sketchSettings.PositivWidthOffset != 0 || sketchSettings.NegativWidthOffset != 0 || sketchSettings.PositivLengthOffset != 0 || sketchSettings.NegativLengthOffset != 0)
            {
                contour.Outline = Polygon.CreateAsymmetricalOutline(contour.Outline, contour.YDir, contour.XDir, sketchSettings.PositivWidthOffset, sketchSettings.NegativWidthOffset, sketchSettings.PositivLengthOffset, sketchSettings.NegativLengthOffset);
            }
            if (jointLineManager != null)
            {
                contour.JointLines = jointLineManager.JointLines;
            }
            facadeContour = contour;
            BoundaryLine = new LineSegment(contour.BottomLeft, contour.BottomLeft + contour.XDir.Scale(contour.BoundingBoxWidth));
            if (notify)
            {
                OnPropertyChanged(nameof(FacadeContour));
                OnPropertyChanged(nameof(BoundaryLine));
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
