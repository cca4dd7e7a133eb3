using Zenledex.Core.Enums;
using Zenledex.Core.Sw.Resources;
using System;
using System.Collections.Generic;

namespace Zenledex.Core.Sw
{
	/// <summary>
	/// Represents a command toolbar menu that appears when SOLIDWORKS starts.
	/// </summary>
	/// <remarks>
	/// To display the icons in the command toolbar menu, reference an icon folder. To do so, set the number of icons to <paramref name="itemIcons"/> and call the RefreshAndHighResIcons method to update.
	/// </remarks>
	public class Toolbar
	{
		public int Id { get; set; }
		private string title;
		public string Title { get => title; set => title = value ?? throw new ArgumentNullException(nameof(value)); }
		private string tooltip;
		public string Tooltip { get => tooltip; set => tooltip = value ?? throw new ArgumentNullException(nameof(value)); }
		private IList<IList<ToolbarItem>> items;
		/// <summary>
		/// Items are validated before assignment, so a rejected list leaves the previous value in
		/// place.
		/// </summary>
		public IList<IList<ToolbarItem>> Items { get => items; set { if (value == null) { throw new ArgumentNullException(nameof(value)); } CheckItems(value); items = value; } }
		private IconList itemIcons;
		public IconList ItemIcons { get => itemIcons; set => itemIcons = value ?? throw new ArgumentNullException(nameof(value)); }
		private IconList mainIcon;
		public IconList MainIcon { get => mainIcon; set => mainIcon = value ?? throw new ArgumentNullException(nameof(value)); }
		private ISet<ModelType> modelTypes;
		public ISet<ModelType> ModelTypes { get => modelTypes; set { if (value == null) { throw new ArgumentNullException(nameof(value)); } CheckModelTypes(value); modelTypes = value; } }

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="id">The unique ID. It must be greater than 0.</param>
		/// <param name="title">The name.</param>
		/// <param name="tooltip">The tooltip text.</param>
		/// <param name="items">The items in the command toolbar memu. The indexes of these items must be unique.</param>
		/// <param name="itemIcons">The images used for individual menu items.</param>
		/// <param name="mainIcon">The images used for the main menu item and for the icon in the Customize dialog box.</param>
		/// <param name="modelTypes">The model types for which the toolbar is defined.</param>
		/// <exception cref="ArgumentNullException"/>
		/// <exception cref="ArgumentException"/>
		public Toolbar(int id, string title, string tooltip, IList<IList<ToolbarItem>> items, IconList itemIcons, IconList mainIcon, ISet<ModelType> modelTypes)
		{
			Id = id;
			this.title = title ?? throw new ArgumentNullException(nameof(title));
			this.tooltip = tooltip ?? throw new ArgumentNullException(nameof(tooltip));
			// The fields are assigned before validation, so a throwing check only affects this
			// failed construction.
			this.items = items ?? throw new ArgumentNullException(nameof(items));
			this.itemIcons = itemIcons ?? throw new ArgumentNullException(nameof(itemIcons));
			this.mainIcon = mainIcon ?? throw new ArgumentNullException(nameof(mainIcon));
			this.modelTypes = modelTypes ?? throw new ArgumentNullException(nameof(modelTypes));
			CheckItems(items);
			CheckModelTypes(modelTypes);
		}

		/// <exception cref="ArgumentException"/>
		private static void CheckItems(IList<IList<ToolbarItem>> items)
		{
			// Ids must be unique across all groups, not just within a group.
			HashSet<int> ids = new HashSet<int>();
			foreach (IList<ToolbarItem> group in items)
			{
				if (group == null)
				{
					throw new ArgumentException(InternalStrings.CollectionContainsNull);
				}

				foreach (ToolbarItem item in group)
				{
					if (item == null)
					{
						throw new ArgumentException(InternalStrings.CollectionContainsNull);
					}

					if (ids.Add(item.Id) == false)
					{
						throw new ArgumentException(InternalStrings.ToolbarDuplicateIds);
					}
				}
			}
		}

		private static void CheckModelTypes(ISet<ModelType> modelTypes)
		{
			foreach (ModelType modelType in modelTypes)
			{
				// None is accepted explicitly in case it is not a defined member; any other
				// undefined value is rejected.
				if (Enum.IsDefined(typeof(ModelType), modelType) == false && modelType != ModelType.None)
				{
					throw new ArgumentException(InternalStrings.CollectionContainsInvalid);
				}
			}
		}
	}
}
