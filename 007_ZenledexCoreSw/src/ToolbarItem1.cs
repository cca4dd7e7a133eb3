/*
 * Plain mutable record of one default toolbar item, filled field by field by
 * Toolbar1.AddDefaultItem without validation.
 */
namespace Zenledex.Core.Sw
{
	internal class ToolbarItem1
	{
		public ToolbarItem1()
		{
		}

		internal int id;

		internal string caption;

		internal string tooltip;

		internal int iconIndex;

		internal string clickCallbackName;

		internal string isEnabledCallbackName;

		internal ToolbarTextPosition textPosition;

		internal int index;

	}
}
