using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.Enums;
using Zenledex.Core.Exceptions;
using Zenledex.Core.Sw.Internal;
using Zenledex.Core.Sw.Resources;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Sw.Internal
{
    /// <summary>
    /// Represents the SOLIDWORKS command manager.
    /// </summary>
    internal class CommandManager
    {
        /// <summary>
        /// Gets the SOLIDWORKS API command manager.
        /// </summary>
        internal SolidWorks.Interop.sldworks.CommandManager ApiCommandManager { get; }

        // Properties used internally.
        private readonly HashSet<ExistingToolbar> existingToolbars = new HashSet<ExistingToolbar>();

        // Used to track the command group ids that have been added to the command manager.
        private readonly List<int> addedCommandGroups = new List<int>();

        // Used to track the command tabs that have been added to the command manager.
        private readonly List<SolidWorks.Interop.sldworks.CommandTab> addedTabs = new List<SolidWorks.Interop.sldworks.CommandTab>();

        // Used to track the flyouts that have been added to the command manager.
        private readonly Dictionary<string, Flyout1> addedFlyouts = new Dictionary<string, Flyout1>();

        // Tracks which flyouts have been populated so we can force them to populate and populate only once.
        private readonly HashSet<string> populatedFlyouts = new HashSet<string>();

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandManager"/> class.
        /// </summary>
        /// <param name="apiCommandManager">The SOLIDWORKS API command manager.</param>
        internal CommandManager(SolidWorks.Interop.sldworks.CommandManager apiCommandManager)
        {
            this.ApiCommandManager = apiCommandManager ?? throw new ArgumentNullException(nameof(apiCommandManager));
        }

        //// SOLIDWORKS 2015 API Help - "Only one tab should be created for each command group because
        //// it is possible to have corrupt data or unstable behavior".

        // Toolbar overloads.
        /// <summary>
        /// Adds a toolbar to the command manager.
        /// </summary>
        /// <param name="toolbar">The toolbar to add.</param>
        internal void AddToolbar(Toolbar toolbar)
        {
            if (toolbar == null)
            {
                throw new ArgumentNullException(nameof(toolbar));
            }

            // Duplicate detection depends on ExistingToolbar equality over title, model types and
            // id; two toolbars differing in any of these both pass this check.
            var existingToolbar = new ExistingToolbar(toolbar.Title, toolbar.ModelTypes, toolbar.Id);
            if (this.existingToolbars.Contains(existingToolbar))
            {
                throw new ArgumentException(InternalStrings.ToolbarAlreadyExists);
            }

            var commandGroup = this.AddCommandGroup(toolbar);
            commandGroup.Build(toolbar);

            // Every model type is visited, not only the requested ones, so a tab left under this
            // title for a type no longer requested is removed too.
            foreach (var modelType in Enum.GetValues(typeof(ModelType)).Cast<ModelType>())
            {
                if (modelType == ModelType.None)
                {
                    // We give folks the ability to add domains to toolbars that didn't exist when they wrote their add-ins.
                    // For example "VirtualAssembly" and "VirtualPart", but we don't want create tabs in those domains unless someone asked
                    // for it with an actual ModelType and for that ModelType to be supported by the current SolidWorks version, so we skip "None".
                    continue;
                }

                // Removing first means re-adding a toolbar with the same title replaces its tab
                // instead of creating a second one for the same command group.
                this.RemoveTab(toolbar.Title, modelType);
                if (toolbar.ModelTypes.Contains(modelType))
                {
                    this.AddTab(toolbar, modelType, commandGroup);
                }
            }

            // Recorded only after the group and every tab were built, so a throw above leaves the
            // toolbar unrecorded and ForceClear will not look for its tabs.
            this.existingToolbars.Add(existingToolbar);
        }

        /// <summary>
        /// Adds a tab (within the command manager) to the tool bar.
        /// </summary>
        /// <param name="toolbar">The tool bar that the tab will go in.</param>
        /// <param name="modelType">The type of model that the toolbar will be added to.</param>
        /// <param name="commandGroup">The command group to add the tab to.</param>
        private void AddTab(Toolbar toolbar, ModelType modelType, CommandGroup commandGroup)
        {
            var apiModelType = GetApiModelType(modelType);
            try
            {
                var apiCommandTab = this.ApiCommandManager.AddCommandTab((int)apiModelType, toolbar.Title);
                if (apiCommandTab == null)
                {
                    // Another case when a more verbose error message could get the Add-In developer into trouble.
                    throw new CadCallException(Functions.GetFullMemberName(this.ApiCommandManager, nameof(this.ApiCommandManager.AddCommandTab)));
                }

                var commandTab = new CommandTab(apiCommandTab);
                commandTab.Build(toolbar, commandGroup);
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        /// <summary>
        /// Removes a tab (within the command manager) from the tool bar.
        /// </summary>
        /// <param name="toolbarName">The name of the tool bar that the tab is in.</param>
        /// <param name="modelType">The type of model.</param>
        private void RemoveTab(string toolbarName, ModelType modelType)
        {
            var apiModelType = GetApiModelType(modelType);
            try
            {
                var tool = this.ApiCommandManager.GetCommandTab((int)apiModelType, toolbarName);
                if (tool != null)
                {
                    if (!this.ApiCommandManager.RemoveCommandTab(tool))
                    {
                        throw new CadCallException(Functions.GetFullMemberName(this.ApiCommandManager, nameof(this.ApiCommandManager.RemoveCommandTab)));
                    }
                }
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        /// <summary>
        /// Converts a model type to the relevant SOLIDWORKS document type.
        /// </summary>
        /// <param name="modelType">The model type.</param>
        /// <returns>The SOLIDWORKS document type.</returns>
        private static swDocumentTypes_e GetApiModelType(ModelType modelType)
        {
            // Only Part and Assembly map to a document type; any other value, including None,
            // throws, so callers must filter None before calling.
            switch (modelType)
            {
                case ModelType.Part:
                    return swDocumentTypes_e.swDocPART;
                case ModelType.Assembly:
                    return swDocumentTypes_e.swDocASSEMBLY;
                default:
                    throw new Exception(InternalStrings.UnexpectedEnum);
            }
        }

        /// <summary>
        /// Adds a command group to SOLIDWORKS.
        /// </summary>
        /// <param name="toolbar">The toolbar to add to the command group.</param>
        /// <returns>The command group.</returns>
        private CommandGroup AddCommandGroup(Toolbar toolbar)
        {
            try
            {
                int result = 0;
                // The same tooltip is passed as both tooltip and hint; -1 places the group at the
                // default position. The error code comes back through result and must be checked
                // along with a null group.
                var apiCommandGroup = this.ApiCommandManager.CreateCommandGroup2(
                    toolbar.Id,
                    toolbar.Title,
                    toolbar.Tooltip,
                    toolbar.Tooltip,
                    -1,
                    true,
                    ref result);
                var swResult = (swCreateCommandGroupErrors)result;

                // The only way the API caller could have forseen the possibility of a null value is
                // if the command manager is marshalled and inaccessible from the API. And therefore,
                // it should be possible to throw a more verbose error message.
                if (swResult != swCreateCommandGroupErrors.swCreateCommandGroup_Success || apiCommandGroup == null)
                {
                    // Only the out-of-range toolbar id case gets an extra message; every other
                    // failure code reports just the member name.
                    string additionalMessage = swResult == swCreateCommandGroupErrors.swCreateCommandGroup_Exceeds_ToolBarIDs
                        ? InternalStrings.ToolbarIdOutOfRange
                        : null;
                    throw new CadCallException(Functions.GetFullMemberName(this.ApiCommandManager, nameof(this.ApiCommandManager.CreateCommandGroup2)), additionalMessage);
                }

                // HasToolbar and HasMenu must be set before the group is activated, so commands
                // appear both as toolbar buttons and menu entries.
                apiCommandGroup.HasToolbar = true;
                apiCommandGroup.HasMenu = true;

                // ToArray hands SOLIDWORKS a plain array, the form these icon list properties
                // take.
                apiCommandGroup.IconList = toolbar.ItemIcons.ToArray();
                apiCommandGroup.MainIconList = toolbar.MainIcon.ToArray();

                var commandGroup = new CommandGroup(apiCommandGroup);

                return commandGroup;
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

        // Tool bar overload.
        internal void AddToolbar1(Toolbar1 toolbar)
        {
            try
            {
                int docTypeErrors = 0;
                // Same creation and error handling as AddCommandGroup, kept separate because
                // Toolbar1 uses its own field names.
                var commandGroup = this.ApiCommandManager.CreateCommandGroup2(
                    toolbar.id,
                    toolbar.name,
                    toolbar.tooltip,
                    toolbar.tooltip,
                    -1,
                    true,
                    ref docTypeErrors);
                swCreateCommandGroupErrors result = (swCreateCommandGroupErrors)docTypeErrors;

                // The only way the API caller could have forseen the possibility of a null value is
                // if the command manager is marshalled and inaccessible from the API. And therefore,
                // it should be possible to throw a more verbose error message.
                if (result != swCreateCommandGroupErrors.swCreateCommandGroup_Success || commandGroup == null)
                {
                    string additionalMessage = result == swCreateCommandGroupErrors.swCreateCommandGroup_Exceeds_ToolBarIDs
                        ? InternalStrings.ToolbarIdOutOfRange
                        : null;
                    throw new CadCallException(Functions.GetFullMemberName(this.ApiCommandManager, nameof(this.ApiCommandManager.CreateCommandGroup2)), additionalMessage);
                }

                commandGroup.HasToolbar = true;
                commandGroup.HasMenu = true;

                commandGroup.IconList = toolbar.itemIcons.ToArray();
                commandGroup.MainIconList = toolbar.icon.ToArray();

                // Every item is flagged as both menu item and toolbar item, matching HasMenu and
                // HasToolbar set above.
                swCommandItemType_e swCommandItemType = swCommandItemType_e.swCommandItemType_MenuItem | swCommandItemType_e.swCommandItemType_ToolbarItem;
                int defaultItemCounter = 0;
                int flyoutCounter = 0;
                var apiFlyoutGroups = new Dictionary<int, FlyoutGroup>();
                // toolbar.items holds only the item kinds in order; defaultItems and flyouts are
                // consumed by separate counters, so their counts must match the number of Default
                // and Flyout entries or indexing throws.
                foreach (var itemType in toolbar.items)
                {
                    switch (itemType)
                    {
                        case ToolbarItemType1.Default:
                            var item = toolbar.defaultItems[defaultItemCounter];

                            // The returned index is stored on the item because the tab loop below
                            // needs it to look up the command id after activation.
                            item.index = commandGroup.AddCommandItem2(
                                item.caption,
                                -1,
                                item.tooltip,
                                item.caption,
                                item.iconIndex,
                                item.clickCallbackName,
                                item.isEnabledCallbackName,
                                item.id,
                                (int)swCommandItemType);

                            defaultItemCounter++;
                            break;
                        case ToolbarItemType1.Flyout:
                            var flyout = toolbar.flyouts[flyoutCounter];
                            // The open callback string embeds the flyout's callbackKey, which the
                            // OpenFlyout handler receives as key; that key must be unique per
                            // flyout because addedFlyouts is keyed on it.
                            var apiFlyoutGroup = this.ApiCommandManager.CreateFlyoutGroup2(flyout.id,
                                flyout.name,
                                flyout.name,
                                flyout.tooltip,
                                flyout.icon.ToArray(),
                                toolbar.itemIcons.ToArray(),
                                $"OpenFlyout({flyout.callbackKey})",
                                flyout.isEnabledCallbackName);

                            if (apiFlyoutGroup == null)
                            {
                                throw new CadCallException(Functions.GetFullMemberName(this.ApiCommandManager, nameof(this.ApiCommandManager.CreateFlyoutGroup2)));
                            }

                            // Kept by flyout id so the tab loop can fetch the group's CmdID; two
                            // flyouts sharing an id would overwrite each other here.
                            apiFlyoutGroups[flyout.id] = apiFlyoutGroup;

                            this.addedFlyouts[flyout.callbackKey] = flyout;

                            // Flyout items are also added to the command group so they get command
                            // ids; OpenFlyout later adds them to the flyout group itself.
                            foreach (var flyoutItem in flyout.items)
                            {
                                flyoutItem.index = commandGroup.AddCommandItem2(
                                    flyoutItem.caption,
                                    -1,
                                    flyoutItem.tooltip,
                                    flyoutItem.caption,
                                    flyoutItem.iconIndex,
                                    flyoutItem.clickCallbackName,
                                    flyoutItem.isEnabledCallbackName,
                                    flyoutItem.id,
                                    (int)swCommandItemType);
                            }

                            flyoutCounter++;
                            break;
                        case ToolbarItemType1.Spacer:
                            commandGroup.AddSpacer2(-1, (int)swCommandItemType);
                            break;
                    }
                }

                // Command ids from the group's indexer are only valid after activation, so this
                // must precede the tab building below.
                if (!commandGroup.Activate())
                {
                    // Throwing here might be a bit of an overkill in certain cases, but 
                    // throwing a more verbose error message without throwing might cause add-in developer headache though.
                    throw new CadCallException(Functions.GetFullMemberName(commandGroup, nameof(commandGroup.Activate)));
                }

                // Recorded here, after activation, so ForceClear removes this group even if tab
                // creation below fails.
                this.addedCommandGroups.Add(toolbar.id);

                foreach (var modelType in Enum.GetValues(typeof(ModelType)).Cast<ModelType>())
                {
                    if (modelType == ModelType.None)
                    {
                        // We give folks the ability to add domains to toolbars that didn't exist when they wrote their add-ins.
                        // For example "VirtualAssembly" and "VirtualPart", but we don't want create tabs in those domains unless someone asked
                        // for it with an actual ModelType and for that ModelType to be supported by the current SolidWorks version, so we skip "None".
                        continue;
                    }

                    this.RemoveTab(toolbar.name, modelType);
                    if (toolbar.modelTypes.Contains(modelType))
                    {
                        var apiDocType = GetApiModelType(modelType);
                        var apiCommandTab = this.ApiCommandManager.AddCommandTab((int)apiDocType, toolbar.name);
                        if (apiCommandTab == null)
                        {
                            // Another case when a more verbose error message could get the Add-In developer into trouble.
                            throw new CadCallException(Functions.GetFullMemberName(this.ApiCommandManager, nameof(this.ApiCommandManager.AddCommandTab)));
                        }

                        // Tabs are tracked as they are created so a later failure in this loop
                        // still leaves them for ForceClear to remove.
                        this.addedTabs.Add(apiCommandTab);

                        var commandIds = new List<int>();
                        var rawItemStyles = new List<int>();

                        // Collects the current run of buttons into one tab box and resets the
                        // lists. An empty run still adds a box with no commands, for example when
                        // two spacers are adjacent or the toolbar ends with a spacer.
                        void CreateTabBox()
                        {
                            var apiCommandTabBox = apiCommandTab.AddCommandTabBox();
                            if (apiCommandTabBox == null)
                            {
                                throw new CadCallException(Functions.GetFullMemberName(apiCommandTab, nameof(apiCommandTab.AddCommandTabBox)));
                            }

                            if (!apiCommandTabBox.AddCommands(commandIds.ToArray(), rawItemStyles.ToArray()))
                            {
                                throw new CadCallException(Functions.GetFullMemberName(apiCommandTabBox, nameof(apiCommandTabBox.AddCommands)));
                            }

                            commandIds.Clear();
                            rawItemStyles.Clear();
                        }

                        // The counters are reset per model type because the same item list is
                        // walked again for each tab.
                        defaultItemCounter = 0;
                        flyoutCounter = 0;
                        foreach (var itemType in toolbar.items)
                        {
                            switch (itemType)
                            {
                                case ToolbarItemType1.Default:
                                    var item = toolbar.defaultItems[defaultItemCounter];
                                    // The indexer turns the stored item index into the command id
                                    // the tab box needs.
                                    commandIds.Add(commandGroup[item.index]);
                                    rawItemStyles.Add((int)GetApiTextPosition(item.textPosition));
                                    defaultItemCounter++;
                                    break;
                                case ToolbarItemType1.Flyout:
                                    var flyout = toolbar.flyouts[flyoutCounter];
                                    commandIds.Add(apiFlyoutGroups[flyout.id].CmdID);
                                    rawItemStyles.Add((int)GetApiTextPosition(flyout.textPosition));
                                    flyoutCounter++;
                                    break;
                                case ToolbarItemType1.Spacer:
                                    // A spacer closes the current box; the spacer itself adds no
                                    // command to the tab.
                                    CreateTabBox();
                                    break;
                            }
                        }

                        // Flushes the items after the last spacer into the final box.
                        CreateTabBox();
                    }
                }
            }
            catch (System.Runtime.InteropServices.ExternalException ex)
            {
                throw new CadInteropException(ex);
            }
        }

        /// <summary>
        /// Best effort teardown: each removal swallows COM failures so one broken element does not
        /// stop the rest from being removed. The tracking collections are not cleared, so calling
        /// this twice retries the same removals.
        /// </summary>
        internal void ForceClear()
        {
            foreach (var toolbar in this.existingToolbars)
            {
                try
                {
                    // Tabs are looked up again by title because the tab objects made by AddToolbar
                    // are not kept; the whole lookup sits in one try, so a single failed lookup
                    // skips every tab of that toolbar.
                    var toDelete = toolbar.ModelTypes.Where(t => t != ModelType.None)
                        .Select(t => (int)GetApiModelType(t)).Select(t => this.ApiCommandManager.GetCommandTab(t, toolbar.Title))
                        .Where(t => t != null).ToList();
                    foreach (var item in toDelete)
                    {
                        try
                        {
                            this.ApiCommandManager.RemoveCommandTab(item);
                        }
                        catch (System.Runtime.InteropServices.ExternalException)
                        {
                        }
                    }
                }
                catch (System.Runtime.InteropServices.ExternalException)
                {
                }

                try
                {
                    // false removes the group without keeping the user's customisations of it.
                    this.ApiCommandManager.RemoveCommandGroup2(toolbar.Id, false);
                }
                catch (System.Runtime.InteropServices.ExternalException)
                {
                }
            }

            // Tabs from AddToolbar1 may already have been removed by title above; a second removal
            // failing is ignored.
            foreach (var tab in this.addedTabs)
            {
                try
                {
                    this.ApiCommandManager.RemoveCommandTab(tab);
                }
                catch (System.Runtime.InteropServices.ExternalException)
                {
                }
            }

            // Flyout groups are removed before their command groups.
            foreach (var flyout in this.addedFlyouts.Values)
            {
                try
                {
                    this.ApiCommandManager.RemoveFlyoutGroup(flyout.id);
                }
                catch (System.Runtime.InteropServices.ExternalException)
                {
                }
            }

            foreach (var commandGroupId in this.addedCommandGroups)
            {
                try
                {
                    this.ApiCommandManager.RemoveCommandGroup2(commandGroupId, false);
                }
                catch (System.Runtime.InteropServices.ExternalException)
                {
                }
            }
        }

        internal void OpenFlyout(string key)
        {
            // Runs on every open of the flyout; after the first fill later opens return at once,
            // so item changes after that are not shown.
            if (this.populatedFlyouts.Contains(key))
            {
                return;
            }

            // The indexer throws KeyNotFoundException for a key not registered by AddToolbar1.
            var flyout = this.addedFlyouts[key];

            try
            {
                var apiFlyoutGroup = this.ApiCommandManager.GetFlyoutGroup(flyout.id);
                // Clears whatever the flyout holds before adding the items, so the group never
                // shows duplicates.
                apiFlyoutGroup.RemoveAllCommandItems();
                foreach (var item in flyout.items)
                {
                    apiFlyoutGroup.AddCommandItem(item.caption,
                        item.tooltip,
                        item.iconIndex,
                        item.clickCallbackName,
                        item.isEnabledCallbackName);
                }

                apiFlyoutGroup.FlyoutType = (int)swCommandFlyoutStyle_e.swCommandFlyoutStyle_Simple;
            }
            catch (System.Runtime.InteropServices.ExternalException ee)
            {
                throw new CadInteropException(ee);
            }

            // Marked only after a successful fill, so a failed attempt is tried again on the next
            // open.
            this.populatedFlyouts.Add(key);
        }
    }
}
