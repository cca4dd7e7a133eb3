using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.Exceptions;
using Zenledex.Core.Sw.Internal;
using Zenledex.Core.Sw.Resources;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Sw.Internal
{
    /// <summary>
    /// Represents an API CommandTab (this is used to wrap the API CommandTab).
    /// </summary>
    internal class CommandTab
    {
        /// <summary>
        /// Gets the SOLIDWORKS API CommandTab.
        /// </summary>
        internal SolidWorks.Interop.sldworks.CommandTab ApiCommandTab { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandTab"/> class.
        /// </summary>
        /// <param name="apiCommandTab">The SOLIDWORKS API CommandTab.</param>
        internal CommandTab(SolidWorks.Interop.sldworks.CommandTab apiCommandTab)
        {
            this.ApiCommandTab = apiCommandTab ?? throw new ArgumentNullException(nameof(apiCommandTab));
        }

        /// <summary>
        /// Builds the command tab for the supplied toolbar object.
        /// </summary>
        /// <param name="toolbar">The toolbar object.</param>
        /// <param name="commandGroup">The command group.</param>
        internal void Build(Toolbar toolbar, CommandGroup commandGroup)
        {
            if (toolbar == null)
            {
                throw new ArgumentNullException(nameof(toolbar));
            }

            if (commandGroup == null)
            {
                throw new ArgumentNullException(nameof(commandGroup));
            }

            // Each entry of Items becomes one tab box, so the boxes keep the order of the list and
            // spacers fall between boxes.
            foreach (var items in toolbar.Items)
            {
                // Each logical unit of a tool bar is a group of items inside an invisible box;
                // spacers go between those boxes.
                this.AddTabBox(items, commandGroup);
            }
        }

        /// <summary>
        /// Handles adding a tab box to command tab.
        /// </summary>
        /// <param name="items">The items to add to the tab.</param>
        /// <param name="commandGroup">The command group.</param>
        private void AddTabBox(IList<ToolbarItem> items, CommandGroup commandGroup)
        {
            try
            {
                var apiCommandTabBox = this.ApiCommandTab.AddCommandTabBox();
                if (apiCommandTabBox == null)
                {
                    // Another case when a more verbose error message could get the Add-In developer into trouble.
                    throw new CadCallException(Functions.GetFullMemberName(this.ApiCommandTab, nameof(this.ApiCommandTab.AddCommandTabBox)));
                }

                // Command ids and styles are built from the same items in the same order, so the
                // two arrays line up one to one, as AddCommands requires.
                var commandIds = items.Select(i => commandGroup.GetCommandId(i)).ToArray();
                var itemStyles = items.Select(i => i.TextPosition).Select(p => (int)GetApiTextPosition(p)).ToArray();
                if (!apiCommandTabBox.AddCommands(commandIds, itemStyles))
                {
                    throw new CadCallException(Functions.GetFullMemberName(apiCommandTabBox, nameof(apiCommandTabBox.AddCommands)));
                }
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        /// <summary>
        /// Converts a tool bar text position to the text position representation used by SOLIDWORKS.
        /// </summary>
        /// <param name="textPosition">The tool bar text position.</param>
        /// <returns>The SOLIDWORKS text position.</returns>
        private static swCommandTabButtonTextDisplay_e GetApiTextPosition(ToolbarTextPosition textPosition)
        {
            switch (textPosition)
            {
                case ToolbarTextPosition.Below:
                    return swCommandTabButtonTextDisplay_e.swCommandTabButton_TextBelow;
                case ToolbarTextPosition.Horizontal:
                    return swCommandTabButtonTextDisplay_e.swCommandTabButton_TextHorizontal;
                case ToolbarTextPosition.NoText:
                    return swCommandTabButtonTextDisplay_e.swCommandTabButton_NoText;
                default:
                    throw new System.Exception(InternalStrings.UnexpectedEnum);
            }
        }
    }
}
