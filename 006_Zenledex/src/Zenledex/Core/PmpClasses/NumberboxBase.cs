/*
 * Common base for number boxes: it adds a number box control to the group, using the caption as
 * the tooltip too, and exposes the interop object to subclasses and, through GetControl, to
 * Control.
 */
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.PmpClasses
{
	public abstract class NumberboxBase : Control
	{

		#region Internal

		internal readonly PropertyManagerPageNumberbox numberbox;

		#endregion Internal

		#region Protected

		protected NumberboxBase(PropertyManagerPageGroup group, int id, string caption, Align align, bool smallGapAbove)
			: base(id)
		{
			numberbox = (PropertyManagerPageNumberbox)group.AddControl2(id, (short)swPropertyManagerPageControlType_e.swControlType_Numberbox,
				caption, (short)align, CreateDefaultOptions(smallGapAbove), caption);
		}
		protected override PropertyManagerPageControl GetControl() => numberbox;

		#endregion Protected

	}
}
