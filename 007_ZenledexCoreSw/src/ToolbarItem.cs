/*
 * Holds one toolbar button's display and callback settings as validated properties. Each string
 * property rejects null in both its setter and the constructor, and the text position must be a
 * named enum member.
 */
using System;

namespace Zenledex.Core.Sw
{
	public class ToolbarItem
	{
		/// <summary>
		/// Must be unique across all groups of a Toolbar, because Toolbar.CheckItems throws
		/// ArgumentException on a repeated ID.
		/// </summary>
		public int Id { get; set; }

		private string caption;

		public string Caption { get => caption; set => caption = value ?? throw new ArgumentNullException(nameof(value)); }

		private string tooltip;

		public string Tooltip { get => tooltip; set => tooltip = value ?? throw new ArgumentNullException(nameof(value)); }

		public int IconIndex { get; set; }

		private string callbackMethod;

		public string CallbackMethod { get => callbackMethod; set => callbackMethod = value ?? throw new ArgumentNullException(nameof(value)); }

		private string enableMethod;

		public string EnableMethod { get => enableMethod; set => enableMethod = value ?? throw new ArgumentNullException(nameof(value)); }

		private ToolbarTextPosition textPosition;

		/// <summary>
		/// Enum.IsDefined rejects an integer cast to ToolbarTextPosition that names no member, such
		/// as (ToolbarTextPosition)99, so the field only holds named values.
		/// </summary>
		public ToolbarTextPosition TextPosition { get => textPosition; set { if (Enum.IsDefined(typeof(ToolbarTextPosition), value) == false) { throw new ArgumentOutOfRangeException(nameof(value)); } textPosition = value; } }

		public ToolbarItem(int id, string caption, string tooltip, int iconIndex, string callbackMethod, string enableMethod, ToolbarTextPosition textPosition)
		{
			Id = id;
			this.caption = caption ?? throw new ArgumentNullException(nameof(caption));
			this.tooltip = tooltip ?? throw new ArgumentNullException(nameof(tooltip));
			IconIndex = iconIndex;
			this.callbackMethod = callbackMethod ?? throw new ArgumentNullException(nameof(callbackMethod));
			this.enableMethod = enableMethod ?? throw new ArgumentNullException(nameof(enableMethod));
			this.textPosition = textPosition;
			// This check runs after the field is assigned, but a throw here means the instance is
			// never returned to the caller.
			if (Enum.IsDefined(typeof(ToolbarTextPosition), textPosition) == false) { throw new ArgumentOutOfRangeException(nameof(textPosition)); }
		}
	}
}
