using Zenledex.Core.Numerics;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.PmpClasses
{
	/// <summary>
	/// Base for all wrapped controls: shared properties forward through GetControl, which each
	/// subclass returns from the field its constructor filled.
	/// </summary>
	public abstract class Control : IPmpElement, IPmpId
	{

		#region Protected

		protected abstract PropertyManagerPageControl GetControl();
		protected Control(int id)
		{
			Id = id;
		}

		#endregion Protected

		#region Properties

		public int Id { get; }
		public bool Enabled
		{
			get => GetControl().Enabled;
			set => GetControl().Enabled = value;
		}
		public short Left
		{
			get => GetControl().Left;
			set => GetControl().Left = value;
		}
		public bool Visible
		{
			get => GetControl().Visible;
			set => GetControl().Visible = value;
		}
		public short Width
		{
			get => GetControl().Width;
			set => GetControl().Width = value;
		}

		#endregion Properties

		#region Methods

		public bool SetPictureLabel(swControlBitmapLabelType_e type) => GetControl().SetStandardPictureLabel((int)type);
		public void ShowTooltip(string title, string message) => GetControl().ShowBubbleTooltip(title, message, null);

		/// <summary>
		/// Gets and sets the displayed text color for the list box in an [BGR] format -> R + G * 256 + B * 256² = 24 bit color.
		/// </summary>
		public int TextColor
		{
			get => GetControl().TextColor;
			set => GetControl().TextColor = value;
		}

		/// <summary>
		/// Gets and sets the list boxs background color for the list box in an [BGR] format -> R + G * 256 + B * 256² = 24 bit color.
		/// </summary>
		public int BackgroundColor
		{
			get => GetControl().BackgroundColor;
			set => GetControl().BackgroundColor = value;
		}

		/// <summary>
		/// Packed as R + G*256 + B*65536, so 0x80ffff is red 255, green 255, blue 128.
		/// </summary>
		public const int WarningBackgroundColor = 0x80_ff_ff; // half blue, full green, full red

		/// <param name="red">0 to 255</param>
		/// <param name="green">0 to 255</param>
		/// <param name="blue">0 to 255</param>
		public static int CreateColorInt(int red, int green, int blue)
			=> red.Clamp(0, 255) + green.Clamp(0, 255) * (16 * 16) + blue.Clamp(0, 255) * (16 * 16 * 16 * 16);

		/// <summary>
		/// Bits 1 and 2 are always set; smallGapAbove adds bit 4, giving 3 or 7.
		/// </summary>
		internal static int CreateDefaultOptions(bool smallGapAbove = false) => 3 | (smallGapAbove ? 4 : 0);

		#endregion Methods
	}
}
