using Zenledex.Core.Enums;
using System.Collections.Generic;

namespace Zenledex.Core.Sw
{
    /// <summary>
    /// Represents a command toolbar menu that appears when SOLIDWORKS starts.
    /// </summary>
    public class Toolbar1
    {
        /// <summary>
        /// Fields are kept for later registration; nothing here validates them.
        /// </summary>
        internal readonly int id;
        internal readonly string name;
        internal readonly string tooltip;
        internal readonly IconList icon;
        internal readonly IconList itemIcons;
        internal readonly IList<ModelType> modelTypes;

        /// <summary>
        /// items records the order of every entry; defaultItems and flyouts hold the details of
        /// their kind in the same relative order.
        /// </summary>
        internal readonly List<ToolbarItemType1> items = new List<ToolbarItemType1>();
        internal readonly List<ToolbarItem1> defaultItems = new List<ToolbarItem1>();
        internal readonly List<Flyout1> flyouts = new List<Flyout1>();



        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="id">The unique ID. It must be greater than 0.</param>
        /// <param name="name">The name.</param>
        /// <param name="tooltip">The tooltip text.</param>
        /// <param name="icon">The image used for the main menu item and for the icon in the Customize dialog box.</param>
        /// <param name="itemIcons">The images used for individual menu items.</param>
        /// <param name="modelTypes">The model types for which the toolbar is defined.</param>
        public Toolbar1(int id, string name, string tooltip, IconList icon, IconList itemIcons, IList<ModelType> modelTypes)
        {
            this.id = id;
            this.name = name;
            this.tooltip = tooltip;
            this.icon = icon;
            this.itemIcons = itemIcons;
            this.modelTypes = modelTypes;
        }

        public void AddDefaultItem(int id, string caption, string tooltip, int iconIndex, string clickCallbackName, string isEnabledCallbackName, ToolbarTextPosition textPosition)
        {
            defaultItems.Add(new ToolbarItem1
            {
                id = id,
                caption = caption,
                tooltip = tooltip,
                iconIndex = iconIndex,
                clickCallbackName = clickCallbackName,
                isEnabledCallbackName = isEnabledCallbackName,
                textPosition = textPosition,
            });
            // Each default item also adds an ordering marker, so the two lists must grow together.
            items.Add(ToolbarItemType1.Default);
        }

        public void AddFlyout(Flyout1 flyout)
        {
            flyouts.Add(flyout);
            items.Add(ToolbarItemType1.Flyout);
        }

        public void AddSpacer()
        {
            // A spacer has no detail entry, only a position in items.
            items.Add(ToolbarItemType1.Spacer);
        }


    }


}
