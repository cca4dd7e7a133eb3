/*
 * Builds and runs a SolidWorks PropertyManager page where the user picks a beam profile type,
 * selects edges or faces that fix the beam's axes (or a single face for the RO and ROR types), and
 * then reviews the beam's dimensions. The constructor creates every group and control and hides
 * the Z, face and dimension groups. Show then hosts a PictureBox with the profile diagram and
 * shows the selection groups that fit the chosen type. ActivateDimensionSelection fills the
 * dimension boxes from a stored NC attribute or from geometry detection, and VerifyDimensions
 * enables OK only when the required values are positive. ReportResult passes the outcome to
 * ResultAvailable subscribers.
 */
using Zenledex.Core.Numerics;
using Zenledex.Core.PmpClasses;
using DStVAssistant.NumericalControl.GUI.Resources;
using Zenledex.NumericalControl.DSTV.BeamHandling;
using System;
using System.Linq;
using System.Windows.Forms;
using static DStVAssistant.NumericalControl.NCAttribute;
using Zenledex.NumericalControl.ProfileDetection;
using Zenledex.Core.CompatibilityLayer.Geometry;

namespace DStVAssistant.NumericalControl.GUI
{
	public partial class CoordinateChooserPMP : PmpBase
	{
		/// <summary>
		/// Raised only through ReportResult; ClearReportHandler removes every subscriber at once.
		/// </summary>
		public event ResultHandler ResultAvailable;

		public NcBeamType ChosenBeamType
		{
			get
			{
				// With nothing selected the getter returns COUNT, which stands for "no type".
				// Otherwise the item text is parsed back into the enum, which works because the
				// items were created from the enum names.
				if (profileComboBox.CurrentSelectionText == string.Empty)
				{
					return NcBeamType.COUNT;
				}
				return (NcBeamType)Enum.Parse(typeof(NcBeamType), profileComboBox.CurrentSelectionText);
			}
			set
			{
				// Setting COUNT leaves the current selection unchanged.
				if(value == NcBeamType.COUNT)
				{
					return;
				}

				int i = 0;
				// Items are scanned until the first index whose text is null or empty, comparing
				// without regard to case. If no item matches, the loop ends on that first empty
				// index and that index becomes the selection.
				while(!string.IsNullOrEmpty(profileComboBox.GetItemText(i)))
				{
					if(profileComboBox.GetItemText(i).Equals(value.ToString(), StringComparison.OrdinalIgnoreCase))
					{
						break;
					}
					i++;
				}
				profileComboBox.CurrentSelection = i;
			}
		}

		public string ProfileSize
		{
			get
			{
				return profileSizeTextBox.Text;
			}
			set
			{
				profileSizeTextBox.Text = value;
			}
		}

		public double Length
		{
			get
			{
				return lengthNumberBox.Value;
			}
			set
			{
				// The floor of 0.001 matches the lower bound set on the box in the constructor, so
				// assigning 0 or a negative value stores 0.001.
				lengthNumberBox.Value = Math.Max(0.001, value);
			}
		}

		public double Height
		{
			get
			{
				return heightNumberBox.Value;
			}
			set
			{
				heightNumberBox.Value = Math.Max(0.001, value);
			}
		}

		public double Width
		{
			get
			{
				return widthNumberBox.Value;
			}
			set
			{
				widthNumberBox.Value = Math.Max(0.001, value);
			}
		}

		public double FlangeThickness
		{
			get
			{
				return flangeThicknessNumberBox.Value;
			}
			set
			{
				// Thicknesses and radius may be zero but never negative, matching their box
				// ranges.
				flangeThicknessNumberBox.Value = Math.Max(0.0, value);
			}
		}

		public double WebThickness
		{
			get
			{
				return webThicknessNumberBox.Value;
			}
			set
			{
				webThicknessNumberBox.Value = Math.Max(0.0, value);
			}
		}

		public double Radius
		{
			get
			{
				return radiusNumberBox.Value;
			}
			set
			{
				radiusNumberBox.Value = Math.Max(0.0, value);
			}
		}

		public double Weight
		{
			get
			{
				return weightNumberBox.Value;
			}
			set
			{
				weightNumberBox.Value = value;
			}
		}

		public double StartWebMiter
		{
			get
			{
				return startWebMiterNumberBox.Value;
			}
			set
			{
				// Angles are kept within [-π, π], the range of the angle boxes; for example, 4.0
				// becomes π (about 3.1416).
				startWebMiterNumberBox.Value = CoreMath.Clamp(value, -Math.PI, Math.PI);
			}
		}

		public double StartFlangeMiter
		{
			get
			{
				return startFlangeMiterNumberBox.Value;
			}
			set
			{
				startFlangeMiterNumberBox.Value = CoreMath.Clamp(value, -Math.PI, Math.PI);
			}
		}

		public double EndWebMiter
		{
			get
			{
				return endWebMiterNumberBox.Value;
			}
			set
			{
				endWebMiterNumberBox.Value = CoreMath.Clamp(value, -Math.PI, Math.PI);
			}
		}

		public double EndFlangeMiter
		{
			get
			{
				return endFlangeMiterNumberBox.Value;
			}
			set
			{
				endFlangeMiterNumberBox.Value = CoreMath.Clamp(value, -Math.PI, Math.PI);
			}
		}

		/// <summary>
		/// Each read builds a new value from the current control contents, with each miter pair
		/// ordered as (web, flange).
		/// </summary>
		public UserProvidedDimensions UserProvidedDimensions => new(ProfileSize, Length, Height, Width, FlangeThickness,
			WebThickness, Radius, (StartWebMiter, StartFlangeMiter), (EndWebMiter, EndFlangeMiter), Weight);

		public CoordinateChooserPMP()
		{
			// The page must be created before any group can be added to it.
			CreatePage(ResCoordinate.coordinatePmpTitle, new CoordinateChooserPMPHandler(this));

			bitmapGroup = AddGroup(BitmapGroupID, ResCoordinate.bitmapGroup);
			xSelectionGroup = AddGroup(XSelectionGroupID, ResCoordinate.xSelectionGroup);
			ySelectionGroup = AddGroup(YSelectionGroupID, ResCoordinate.ySelectionGroup);
			zSelectionGroup = AddGroup(ZSelectionGroupID, ResCoordinate.zSelectionGroup);
			cylinderSelectionGroup = AddGroup(CylinderSelectionGroupID, ResCoordinate.xSelectionGroup);
			dimensionsGroup = AddGroup(DimensionsGroupID, ResCoordinate.dimensionsGroup);

			profileComboBox = bitmapGroup.AddCombobox(ProfileComboBoxID, ResCoordinate.profileComboBoxHint);
			bitmapWindow = bitmapGroup.AddWindowFromHandle(BitmapWindowID, ResCoordinate.coordinateBitmapCaption,
				ResCoordinate.coordinateBitmapHint);
			bitmapWindow.Height = 70;

			xAxisSelectionBox = xSelectionGroup.AddSelectionbox(XAxisSelectionBoxID, ResCoordinate.xAxisSelectionBoxHint, XAxisSelectionMark);
			yAxisSelectionBox = ySelectionGroup.AddSelectionbox(YAxisSelectionBoxID, ResCoordinate.yAxisSelectionBoxHint, YAxisSelectionMark);
			zAxisSelectionBox = zSelectionGroup.AddSelectionbox(ZAxisSelectionBoxID, ResCoordinate.zAxisSelectionBoxHint, ZAxisSelectionMark);
			cylinderSelectionBox = cylinderSelectionGroup.AddSelectionbox(CylinderSelectionBoxID, ResCoordinate.cylinderSelectionBoxHint, XAxisSelectionMark);
			cylinderSelectionBox.SetSelectionFilter(SolidWorks.Interop.swconst.swSelectType_e.swSelFACES);
			cylinderSelectionBox.SetSelectionColor(SelectionColor.BODY_SELECTED);
			cylinderSelectionBox.SetPictureLabel(SolidWorks.Interop.swconst.swControlBitmapLabelType_e.swBitmapLabel_SelectFace);

			profileSizeLabel = dimensionsGroup.AddLabel(ProfileSizeLabelID, ResCoordinate.profileSizeLabelCaption);
			profileSizeTextBox = dimensionsGroup.AddTextbox(ProfileSizeTextBoxID, "", "");
			lengthLabel = dimensionsGroup.AddLabel(LengthLabelID, ResCoordinate.lengthLabelCaption);
			lengthNumberBox = dimensionsGroup.AddLengthBox(LengthNumberBoxID, ResCoordinate.lengthNumberBoxHint);
			heightLabel = dimensionsGroup.AddLabel(HeightLabelID, ResCoordinate.HeightLabelCaption);
			heightNumberBox = dimensionsGroup.AddLengthBox(HeightNumberBoxID, ResCoordinate.heightNumberBoxHint);
			widthLabel = dimensionsGroup.AddLabel(WidthLabelID, ResCoordinate.WidthLabelCaption);
			widthNumberBox = dimensionsGroup.AddLengthBox(WidthNumberBoxID, ResCoordinate.widthNumberBoxHint);
			flangeThicknessLabel = dimensionsGroup.AddLabel(FlangeThicknessLabelID, ResCoordinate.FlangeThicknessLabelCaption);
			flangeThicknessNumberBox = dimensionsGroup.AddLengthBox(FlangeThicknessNumberBoxID, ResCoordinate.flangeThicknessNumberBoxHint);
			webThicknessLabel = dimensionsGroup.AddLabel(WebThicknessLabelID, ResCoordinate.WebThicknessLabelCaption);
			webThicknessNumberBox = dimensionsGroup.AddLengthBox(WebThicknessNumberBoxID, ResCoordinate.webThicknessNumberBoxHint);
			radiusLabel = dimensionsGroup.AddLabel(RadiusLabelID, ResCoordinate.RadiusLabelCaption);
			radiusNumberBox = dimensionsGroup.AddLengthBox(RadiusNumberBoxID, ResCoordinate.radiusNumberBoxHint);
			weightLabel = dimensionsGroup.AddLabel(WeightLabelID, ResCoordinate.weightLabelCaption);
			weightNumberBox = dimensionsGroup.AddUnitlessFloatBox(WeightNumberBoxID, ResCoordinate.weightNumberBoxHint);
			startMiterLabel = dimensionsGroup.AddLabel(StartMiterLabelID, ResCoordinate.startMiterLabelCaption);
			startWebMiterNumberBox = dimensionsGroup.AddAngleBox(StartWebMiterNumberBoxID, ResCoordinate.startWebMiterNumberBoxHint);
			startFlangeMiterNumberBox = dimensionsGroup.AddAngleBox(StartFlangeMiterNumberBoxID, ResCoordinate.startFlangeMiterNumberBoxHint);
			endMiterLabel = dimensionsGroup.AddLabel(EndMiterLabelID, ResCoordinate.endMiterLabelCaption);
			endWebMiterNumberBox = dimensionsGroup.AddAngleBox(EndWebMiterNumberBoxID, ResCoordinate.endWebMiterNumberBoxHint);
			endFlangeMiterNumberBox = dimensionsGroup.AddAngleBox(EndFlangeMiterNumberBoxID, ResCoordinate.endFlangeMiterNumberBoxHint);

			// COUNT is left out of the list because ChosenBeamType uses it to mean "nothing
			// selected".
			profileComboBox.AddItems(Enum.GetValues(typeof(NcBeamType))
				.Cast<NcBeamType>()
				.Except(new[] { NcBeamType.COUNT })
				.Select(type => type.ToString()));

			// Selecting the first item here means ChosenBeamType has a real type before the page
			// is first shown.
			profileComboBox.CurrentSelection = 0;

			xAxisSelectionBox.SetSelectionColor(SelectionColor.BODY_SELECTED);
			xAxisSelectionBox.SetSelectionFilter(SolidWorks.Interop.swconst.swSelectType_e.swSelEDGES, SolidWorks.Interop.swconst.swSelectType_e.swSelFACES);
			xAxisSelectionBox.SetPictureLabel(SolidWorks.Interop.swconst.swControlBitmapLabelType_e.swBitmapLabel_SelectFaceEdge);
			yAxisSelectionBox.SetSelectionColor(SelectionColor.FACE_SELECTED);
			yAxisSelectionBox.SetSelectionFilter(SolidWorks.Interop.swconst.swSelectType_e.swSelEDGES, SolidWorks.Interop.swconst.swSelectType_e.swSelFACES);
			yAxisSelectionBox.SetPictureLabel(SolidWorks.Interop.swconst.swControlBitmapLabelType_e.swBitmapLabel_SelectFaceEdge);
			zAxisSelectionBox.SetSelectionColor(SelectionColor.EDGE_SELECTED);
			zAxisSelectionBox.SetSelectionFilter(SolidWorks.Interop.swconst.swSelectType_e.swSelEDGES, SolidWorks.Interop.swconst.swSelectType_e.swSelFACES);
			zAxisSelectionBox.SetPictureLabel(SolidWorks.Interop.swconst.swControlBitmapLabelType_e.swBitmapLabel_SelectFaceEdge);
			// The third argument is the step size: 0.001 for lengths, 1.0 for weight, and π/180
			// (one degree) for the angle boxes.
			lengthNumberBox.SetRange(0.001, double.MaxValue, 0.001, true);
			heightNumberBox.SetRange(0.001, double.MaxValue, 0.001, true);
			widthNumberBox.SetRange(0.001, double.MaxValue, 0.001, true);
			flangeThicknessNumberBox.SetRange(0.0, double.MaxValue, 0.001, true);
			webThicknessNumberBox.SetRange(0.0, double.MaxValue, 0.001, true);
			radiusNumberBox.SetRange(0.0, double.MaxValue, 0.001, true);
			weightNumberBox.SetRange(0.0, double.MaxValue, 1.0);
			startWebMiterNumberBox.SetRange(-Math.PI, Math.PI, Math.PI / 180, true);
			startFlangeMiterNumberBox.SetRange(-Math.PI, Math.PI, Math.PI / 180, true);
			endWebMiterNumberBox.SetRange(-Math.PI, Math.PI, Math.PI / 180, true);
			endFlangeMiterNumberBox.SetRange(-Math.PI, Math.PI, Math.PI / 180, true);

			// The starting values equal the lower bounds of the ranges, so length, height and
			// width start at 0.001 and all other values at zero.
			lengthNumberBox.Value = 0.001;
			heightNumberBox.Value = 0.001;
			widthNumberBox.Value = 0.001;
			flangeThicknessNumberBox.Value = 0.0;
			webThicknessNumberBox.Value = 0.0;
			radiusNumberBox.Value = 0.0;
			weightNumberBox.Value = 0.0;
			startWebMiterNumberBox.Value = 0.0;
			startFlangeMiterNumberBox.Value = 0.0;
			endWebMiterNumberBox.Value = 0.0;
			endFlangeMiterNumberBox.Value = 0.0;

			// These groups stay hidden until SetControlState or ActivateDimensionSelection shows
			// them.
			zSelectionGroup.Visible = false;
			cylinderSelectionGroup.Visible = false;
			dimensionsGroup.Visible = false;
		}

		/// <summary>
		/// Maps the chosen type to the name of an embedded bitmap and shows it in pictureBox, so
		/// Show must create pictureBox before calling this. RO and ROR share one picture. A type
		/// with no case, such as COUNT, leaves the name empty and the current picture in place.
		/// </summary>
		public void SetBitmap()
		{
			string resFileName = "";
			switch (ChosenBeamType)
			{
				case NcBeamType.I:
					resFileName = "I-Coordinates.bmp";
					break;
				case NcBeamType.RO:
				case NcBeamType.ROR:
					resFileName = "RO-Coordinates.bmp";
					break;
				case NcBeamType.U:
					resFileName = "U-Coordinates.bmp";
					break;
				case NcBeamType.B:
					resFileName = "B-Coordinates.bmp";
					break;
				case NcBeamType.L:
					resFileName = "L-Coordinates.bmp";
					break;
				case NcBeamType.C:
					resFileName = "C-Coordinates.bmp";
					break;
				case NcBeamType.M:
					resFileName = "M-Coordinates.bmp";
					break;
				case NcBeamType.T:
					resFileName = "T-Coordinates.bmp";
					break;
			}
			if(!string.IsNullOrEmpty(resFileName))
			{
				// The resource name is the fixed namespace prefix followed by the file name, for
				// example "...CoordinatePictures.I-Coordinates.bmp".
				System.Drawing.Bitmap bitmap = new(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(
					"DStVAssistant.NumericalControl.GUI.Resources.CoordinatePictures." + resFileName));
				if (bitmap != null)
				{
					pictureBox.Image = bitmap;
				}
			}
		}

		public void SetControlState()
		{
			// Open profiles use the X and Y selection boxes and give focus to X. Round types use
			// only the face box. The Z group is hidden in both cases, and COUNT changes nothing.
			switch(ChosenBeamType)
			{
				case NcBeamType.I:
				case NcBeamType.U:
				case NcBeamType.B:
				case NcBeamType.L:
				case NcBeamType.C:
				case NcBeamType.M:
				case NcBeamType.T:
					xSelectionGroup.Visible = true;
					ySelectionGroup.Visible = true;
					zSelectionGroup.Visible = false;
					cylinderSelectionGroup.Visible = false;
					SetPageFocus(XAxisSelectionBoxID);
					break;
				case NcBeamType.RO:
				case NcBeamType.ROR:
					xSelectionGroup.Visible = false;
					ySelectionGroup.Visible = false;
					zSelectionGroup.Visible = false;
					cylinderSelectionGroup.Visible = true;
					SetPageFocus(CylinderSelectionBoxID);
					break;
			}
		}

		/// <summary>
		/// Stored NC attribute data on the body takes precedence over detection from the geometry.
		/// In that branch Radius is copied from the stored dimensions as well.
		/// </summary>
		public void ActivateDimensionSelection(CoordinateSystem coordinates, NcBeamType beamType)
		{
			// Uses the relevantBody and owner fields, which must already refer to the body being
			// edited. The coordinates and beamType arguments are used only in the detection
			// branch.
			if (NCAttribute.HasNCAttribute(relevantBody))
            {
				UserProvidedDimensions dimensions = new NCAttribute(owner, relevantBody).UserDimensions;
				ProfileSize = dimensions.ProfileSize;
				Length = dimensions.Length;
				Width = dimensions.Width;
				Height = dimensions.Height;
				FlangeThickness = dimensions.FlangeThickness;
				WebThickness = dimensions.WebThickness;
				Radius = dimensions.Radius;
				(StartWebMiter, StartFlangeMiter) = dimensions.StartMiterAngles;
				(EndWebMiter, EndFlangeMiter) = dimensions.EndMiterAngles;
				Weight = dimensions.WeightPerMeter;
            }
			else
            {
				try
                {
					// Each assignment below passes through the property setters, so detected
					// values are clamped in the same way as user input.
					Detector profileDetection = new(new CommonBody(relevantBody), coordinates, beamType);
					(Length, Width, Height) = profileDetection.GetOuterBounds();
					(FlangeThickness, WebThickness) = profileDetection.DetectFlangeAndWebWidth();
					((StartWebMiter, StartFlangeMiter), (EndWebMiter, EndFlangeMiter)) = profileDetection.GetMiterAngles();
					Radius = profileDetection.GetRadius();
					double weight = 0;
                    // When no lookup function is injected, the profile size becomes an empty
                    // string and the weight stays 0, because the out argument is never written.
                    ProfileSize = Detector.InjectedProfileSizeSearchFunction?.Invoke(beamType, Width, Height, FlangeThickness, WebThickness, Radius, out weight) ?? "";
                    Weight = weight;
                }
				catch(DetectionException)
                {
					// Values assigned before the exception stay in their boxes, so the dimensions
					// may be only partly filled. The group is still shown and checked below.
					heightNumberBox.ShowTooltip("Error", "Error detecting dimensions");
                }
            }

			// Both branches end here, so the OK button state always reflects the values just
			// loaded.
			dimensionsGroup.Visible = true;
			VerifyDimensions();
		}

		public void VerifyDimensions()
		{
			// Type B is checked only for length, height and web thickness; width and flange
			// thickness are ignored. For example, with the default flange thickness of 0, OK is
			// enabled for B but disabled for I. Radius and weight are never checked.
			if (ChosenBeamType == NcBeamType.B)
			{
				if (Length <= 1e-6 ||
					Height <= 1e-6 ||
					WebThickness <= 1e-6)
				{
					EnableBuiltinButton(SolidWorks.Interop.swconst.swPropertyManagerPageButtons_e.swPropertyManagerPageButton_Ok, false);
				}
				else
				{
					EnableBuiltinButton(SolidWorks.Interop.swconst.swPropertyManagerPageButtons_e.swPropertyManagerPageButton_Ok, true);
				}
			}
			else
			{
				if (Length <= 1e-6 ||
				Height <= 1e-6 ||
				Width <= 1e-6 ||
				WebThickness <= 1e-6 ||
				FlangeThickness <= 1e-6)
				{
					EnableBuiltinButton(SolidWorks.Interop.swconst.swPropertyManagerPageButtons_e.swPropertyManagerPageButton_Ok, false);
				}
				else
				{
					EnableBuiltinButton(SolidWorks.Interop.swconst.swPropertyManagerPageButtons_e.swPropertyManagerPageButton_Ok, true);
				}
			}
		}

		/// <summary>
		/// Hides the dimension group but leaves its values in place, so they are still there if the
		/// group is shown again.
		/// </summary>
		public void DeactivateDimensionSelection()
        {
			dimensionsGroup.Visible = false;
        }

		public void ReportResult(CoordinateSystem? coordinates, NcBeamType? beamType, UserProvidedDimensions dimensions)
		{
			// Both the coordinate system and the beam type may be null. With no subscribers,
			// nothing happens.
			ResultAvailable?.Invoke(coordinates, beamType, dimensions);
		}

		public void ClearReportHandler()
		{
			ResultAvailable = null;
		}

		public override void Show()
		{
			// Each call creates a new PictureBox with a light grey background, sized 190 by 110,
			// and loads the diagram into it before passing its handle to the bitmap window.
			pictureBox = new PictureBox();
			pictureBox.BackColor = System.Drawing.Color.FromArgb(247, 247, 247);
			pictureBox.Width = 190;
			pictureBox.Height = 110;
			SetBitmap();
			pictureBox.Show();
			bitmapWindow.SetHandle(pictureBox.Handle);
			// Visibility and focus are set before base.Show, so the page opens with the selection
			// groups that match the current type.
			SetControlState();
			base.Show();
        }
	}
}
