/*
 * Declares the ids, control fields and target state of the coordinate chooser page, and the
 * callback type it reports through when confirmed. The report's view model sets owner,
 * relevantBody and existingNcBeam before showing the page. In the callback it treats null
 * coordinates as no result and reads beamType only when coordinates are present. Control ids fall
 * in three ranges that do not overlap: 1 to 7 for the groups and the bitmap window, 10 to 31 for
 * the dimension labels and boxes, and 100 to 500 for the combo box and the selection boxes.
 */
using System.Windows.Forms;
using Zenledex.Core.Numerics;
using Zenledex.Core.PmpClasses;
using Zenledex.Core.Wrapper;
using Zenledex.NumericalControl.DSTV.BeamHandling;
using static DStVAssistant.NumericalControl.NCAttribute;
using Label = Zenledex.Core.PmpClasses.Label;
using TextBox = Zenledex.Core.PmpClasses.TextBox;

namespace DStVAssistant.NumericalControl.GUI
{
	/// <summary>
	/// What the coordinate chooser reports when the user confirms the page.
	/// </summary>
	public delegate void ResultHandler(CoordinateSystem? coordinates, NcBeamType? beamType, UserProvidedDimensions dimensions);

	public partial class CoordinateChooserPMP
	{
		private const int BitmapGroupID = 1;
		private const int XSelectionGroupID = 2;
		private const int YSelectionGroupID = 3;
		private const int ZSelectionGroupID = 4;
		private const int CylinderSelectionGroupID = 5;
		private const int DimensionsGroupID = 6;
		private const int BitmapWindowID = 7;
		// The handler reacts to these ids: the profile combo box 100, the X, Y and cylinder selection boxes 200, 300, 400.
		private const int ProfileComboBoxID = 100;
		private const int XAxisSelectionBoxID = 200;
		private const int YAxisSelectionBoxID = 300;
		private const int CylinderSelectionBoxID = 400;
		private const int ZAxisSelectionBoxID = 500;
		/// <summary>
		/// Each dimension label id is followed by its box id, e.g. height label 14 and height box
		/// 15. Each miter row has one label and two boxes, web then flange: 26, 27, 28 at the start
		/// and 29, 30, 31 at the end.
		/// </summary>
		private const int ProfileSizeLabelID = 10;
		private const int ProfileSizeTextBoxID = 11;
		private const int LengthLabelID = 12;
		private const int LengthNumberBoxID = 13;
		private const int HeightLabelID = 14;
		private const int HeightNumberBoxID = 15;
		private const int WidthLabelID = 16;
		private const int WidthNumberBoxID = 17;
		private const int FlangeThicknessLabelID = 18;
		private const int FlangeThicknessNumberBoxID = 19;
		private const int WebThicknessLabelID = 20;
		private const int WebThicknessNumberBoxID = 21;
		private const int RadiusLabelID = 22;
		private const int RadiusNumberBoxID = 23;
		private const int WeightLabelID = 24;
		private const int WeightNumberBoxID = 25;
		private const int StartMiterLabelID = 26;
		private const int StartWebMiterNumberBoxID = 27;
		private const int StartFlangeMiterNumberBoxID = 28;
		private const int EndMiterLabelID = 29;
		private const int EndWebMiterNumberBoxID = 30;
		private const int EndFlangeMiterNumberBoxID = 31;
		/// <summary>
		/// Selection marks of the X, Y and Z boxes; each is a distinct power of two, so a mark
		/// points to exactly one axis box.
		/// </summary>
		private const int XAxisSelectionMark = 1;
		private const int YAxisSelectionMark = 2;
		private const int ZAxisSelectionMark = 4;

		private readonly Group bitmapGroup;
		private readonly Group xSelectionGroup;
		private readonly Group ySelectionGroup;
		private readonly Group zSelectionGroup;
		private readonly Group cylinderSelectionGroup;
		private readonly Group dimensionsGroup;
		private readonly Combobox profileComboBox;
		private readonly WindowFromHandle bitmapWindow;
		private readonly Selectionbox xAxisSelectionBox;
		private readonly Selectionbox yAxisSelectionBox;
		private readonly Selectionbox zAxisSelectionBox;
		private readonly Selectionbox cylinderSelectionBox;
		private readonly Label profileSizeLabel;
		private readonly TextBox profileSizeTextBox;
		private readonly Label lengthLabel;
		/// <summary>
		/// Lengths go in LengthBox controls, the weight in a UnitlessFloatBox and the four miters
		/// in AngleBox controls.
		/// </summary>
		private readonly LengthBox lengthNumberBox;
		private readonly Label heightLabel;
		private readonly LengthBox heightNumberBox;
		private readonly Label widthLabel;
		private readonly LengthBox widthNumberBox;
		private readonly Label flangeThicknessLabel;
		private readonly LengthBox flangeThicknessNumberBox;
		private readonly Label webThicknessLabel;
		private readonly LengthBox webThicknessNumberBox;
		private readonly Label radiusLabel;
		private readonly LengthBox radiusNumberBox;
		private readonly Label weightLabel;
		private readonly UnitlessFloatBox weightNumberBox;
		private readonly Label startMiterLabel;
		private readonly AngleBox startWebMiterNumberBox;
		private readonly AngleBox startFlangeMiterNumberBox;
		private readonly Label endMiterLabel;
		private readonly AngleBox endWebMiterNumberBox;
		private readonly AngleBox endFlangeMiterNumberBox;
		/// <summary>
		/// Unlike the other control fields this one is not readonly, so the picture box can be
		/// assigned after construction.
		/// </summary>
		private PictureBox pictureBox;

		/// <summary>
		/// The component and body the user describes, and the beam already detected for it (null when none); set before the page is shown.
		/// </summary>
		internal Component owner;
		internal Body relevantBody;
		internal INcBeam existingNcBeam;
	}
}
