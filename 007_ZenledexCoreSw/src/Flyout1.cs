namespace Zenledex.Core.Sw
{
	/// <summary>
	/// Represents a flyout toolbar button.
	/// </summary>
	public partial class Flyout1
	{
		/// <summary>
		/// All fields are fixed at construction; only the item list in the other part of this class
		/// changes afterwards.
		/// </summary>
		internal readonly int id;
		internal readonly string name;
		internal readonly string tooltip;
		internal readonly IconList icon;
		internal readonly ToolbarTextPosition textPosition;
		/// <summary>
		/// The click handler is identified by a key, while the enabled check is identified by a
		/// callback name.
		/// </summary>
		internal readonly string callbackKey;
		internal readonly string isEnabledCallbackName;

		/// <summary>
		/// Initializes a new instance of the <see cref="Flyout1"/> class.
		/// </summary>
		/// <param name="id">The command ID of the flyout toolbar button.</param>
        /// <param name="name">The name of the flyout toolbar button.</param>
        /// <param name="tooltip">The tooltip that appears when one hovers over the
        /// toolbar button.</param>
        /// <param name="icon">The icon for the toolbar button.</param>
        /// <param name="textPosition">The text position.</param>
        /// <param name="callbackKey">The key of the external callback that handles
        /// a click by the user.</param>
        /// <param name="isEnabledCallbackName">An optional callback that returns
        /// if the flyout toolbar button is enabled (<see langword="true"/>) or disabled
        /// (<see langword="false"/>).</param>
		public Flyout1(int id, string name, string tooltip, IconList icon, ToolbarTextPosition textPosition, string callbackKey, string isEnabledCallbackName)
		{
			// Values are stored as given; none is validated here, so null names or callbacks pass
			// through to whatever consumes them.
			this.id = id;
			this.name = name;
			this.tooltip = tooltip;
			this.icon = icon;
			this.textPosition = textPosition;
			this.callbackKey = callbackKey;
			this.isEnabledCallbackName = isEnabledCallbackName;
		}
	}
}
