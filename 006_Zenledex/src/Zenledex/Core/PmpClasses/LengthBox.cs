/*
 * Length number box built on NumberboxBase. Its constructor sets the displayed unit to
 * millimetres, sets the value to zero, places the linear-distance picture beside the box and
 * limits input to plus or minus DefaultMaxValue.
 */
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.PmpClasses
{
	public class LengthBox : NumberboxBase
	{

		public const double DefaultMaxValue = 1E6;

		#region Public

		internal LengthBox(PropertyManagerPageGroup group, int id, string caption, Align align, bool smallGapAbove)
			: base(group, id, caption, align, smallGapAbove)
		{
			DisplayedUnit = swLengthUnit_e.swMM;
			Value = 0;
			SetPictureLabel(swControlBitmapLabelType_e.swBitmapLabel_LinearDistance);
			SetRange(-DefaultMaxValue, DefaultMaxValue);
		}

		#endregion Public

		#region Properties

		public swLengthUnit_e DisplayedUnit
		{
			get => (swLengthUnit_e)numberbox.DisplayedUnit;
			set => numberbox.DisplayedUnit = (int)value;
		}
		public double Value
		{
			get => numberbox.Value;
			set => numberbox.Value = value;
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// The increment also sets the fast and slow steps at ten times and one tenth of it, so the
		/// default 0.001 gives 0.01 and 0.0001.
		/// </summary>
		public void SetRange(double minValue, double maxValue, double increment = 0.001, bool inclusive = true)
			=> numberbox.SetRange2((int)swNumberboxUnitType_e.swNumberBox_Length, minValue, maxValue,
				inclusive, increment, increment * 10, increment * 0.1);

		#endregion Methods
	}
}
