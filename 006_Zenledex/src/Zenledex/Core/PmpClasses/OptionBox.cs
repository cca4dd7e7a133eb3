/*
 * Wraps a single option control added to a group, exposing its caption, checked state and style
 * directly from the interop object.
 */
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.PmpClasses
{
	public class OptionBox : Control
	{

		#region Internal

		internal readonly PropertyManagerPageOption option;
		internal OptionBox(PropertyManagerPageGroup group, int id, string caption, string hint, Align align, bool smallGapAbove)
			: base(id)
		{
			// Unlike the combo box, the caption and hint are passed separately here.
			option = (PropertyManagerPageOption)group.AddControl2(id, (short)swPropertyManagerPageControlType_e.swControlType_Option,
				caption, (short)align, CreateDefaultOptions(smallGapAbove), hint);
		}
		protected override PropertyManagerPageControl GetControl() => option;

		#endregion Internal

		#region Properties

		public string Caption
		{
			get => option.Caption;
			set => option.Caption = value;
		}
		public bool Checked
		{
			get => option.Checked;
			set => option.Checked = value;
		}
		/// <summary>
		/// Replaces the whole style with the first-in-group value instead of adding to it, so any
		/// style set earlier through Style is overwritten.
		/// </summary>
		public void SetFirstInGroup() => option.Style = (int)swPropMgrPageOptionStyle_e.swPropMgrPageOptionStyle_FirstInGroup;

		public swPropMgrPageOptionStyle_e Style
		{
			get => (swPropMgrPageOptionStyle_e)option.Style;
			set => option.Style = (int)value;
		}

		#endregion Properties
	}
}
