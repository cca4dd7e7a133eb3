using System.Collections.Generic;

namespace Zenledex.Core.Sw
{
	/// <summary>
	/// Represents a flyout toolbar button.
	/// </summary>
	public partial class Flyout1
	{
		/// <summary>
		/// Items keep the order in which AddItem was called, and duplicate IDs are not rejected.
		/// </summary>
		internal readonly List<ToolbarItem1> items = new List<ToolbarItem1>();

		/// <summary>
		/// <para>Adds an item to the <c>Flyout</c>.</para>
		/// </summary>
		/// <param name="id">
		/// <para>The ID of the toolbar item.</para>
		/// </param>
		/// <param name="caption">
		/// <para>The caption of the item.</para>
		/// </param>
		/// <param name="tooltip">
		/// <para>The optional tooltip that appears when one hovers over the item.</para>
		/// </param>
		/// <param name="iconIndex">
		/// <para>The zero-based index of the icon.</para>
		/// </param>
		/// <param name="clickCallbackName">
		/// <para>The name of the external callback that performs an operation when the item is clicked.</para>
		/// </param>
		/// <param name="isEnabledCallbackName">
		/// <para>An optional callback that returns if the toolbar item is enabled (<see langword="true"/>) or disabled (<see langword="false"/>).</para>
		/// </param>
		public void AddItem(int id, string caption, string tooltip, int iconIndex, string clickCallbackName,
			string isEnabledCallbackName)
		{
            // The icon index is stored unchecked; it is expected to point into the icon strip of
            // the owning toolbar.
            items.Add(new ToolbarItem1() 
			{ id = id, caption = caption, tooltip = tooltip, iconIndex = iconIndex, clickCallbackName = clickCallbackName, isEnabledCallbackName = isEnabledCallbackName });
        }
	}
}
