using DStVAssistant.Branding;
using DStVAssistant.Resources;
using Zenledex.Core.Wrapper.CommandManagerClasses;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DStVAssistant.AddinClasses
{
    /// <summary>
    /// Groups the add-in's toolbar and menu buttons under one fixed group ID and maps each button
    /// to its ID in the host's command manager.
    /// </summary>
    internal class DStVACommandGroup : ICommandIdHandler, IButtonInfoHandler
    {
        /// <summary>
        /// True when no saved layout exists for this group or the saved command IDs differ from the
        /// current button set.
        /// </summary>
        public bool GroupDiffersFromRegistry { get; }
        public readonly CommandGroup commandGroup;
        /// <summary>
        /// Must stay stable across releases, since the registry entry holding the saved toolbar
        /// layout is looked up by this ID.
        /// </summary>
        public const int CommandGroupId = 165590;

        private readonly Dictionary<CommandButton, (ButtonInfo info, int commandId)> buttonData;

        public DStVACommandGroup(CommandManager commandManager)
        {
            buttonData = new Dictionary<CommandButton, (ButtonInfo info, int commandId)>();

            // The group must exist before CreateAllCommandItems runs, because items are added to
            // it.
            commandGroup = CreateCommandGroup(commandManager, out bool oIGroupDiffers);
            GroupDiffersFromRegistry = oIGroupDiffers;
            CreateAllCommandItems();
        }

        /// <summary>
        /// Throws KeyNotFoundException for a button that was never added, for example
        /// CommandButton.Signatures.
        /// </summary>
        public int GetSWCommandId(CommandButton commandItemId)
        {
            var commandId = buttonData[commandItemId].commandId;
            return commandGroup.CommandId(commandId);
        }

        public ButtonInfo GetButtonInfo(CommandButton commandItemId)
        {
            return buttonData[commandItemId].info;
        }

        /// <summary>
        /// Checks whether the group ID has previously been used or should be overridden
        /// </summary>
        /// <param name="commandManager"></param>
        /// <param name="ignorePrevious"></param>
        /// <returns>True, if no previous CommandGroup was found or <paramref name="ignorePrevious"/> is true. False if a previous group was found.</returns>
        private bool CheckExistingIds(CommandManager commandManager, out bool ignorePrevious)
        {
            // Every CommandButton value except Signatures, which never gets a button, counts as a
            // needed ID, so adding an enum member changes the comparison even without adding a
            // button for it.
            var neededIDs = Enum.GetValues(typeof(CommandButton)).Cast<CommandButton>()
                .Where(b => b != CommandButton.Signatures).Select(b => (int)b).ToArray();

            int[] existingIDs = null;
            var existingIDsFound = commandManager.GetGroupDataFromRegistry(CommandGroupId, out existingIDs);
            // Overrides the saved layout only when one exists and its IDs differ from the current
            // ones.
            ignorePrevious = existingIDsFound && !CommandManager.EqualGroupIds(existingIDs, neededIDs);

            // Returns true both when nothing is saved and when the saved IDs are stale, so both
            // cases count as differing.
            return !existingIDsFound || ignorePrevious;
        }

        /// <summary>
        /// Creates the command group
        /// Sets up the image lists
        /// </summary>
        /// <returns></returns>
        private CommandGroup CreateCommandGroup(CommandManager commandManager, out bool groupDiffers)
        {
            groupDiffers = CheckExistingIds(commandManager, out bool ignorePrevious);
            var res = commandManager.CreateCommandGroup(CommandGroupId,
                    BrandingConstants.ApplicationName,
                    CommandGroupResources.commandManagerHint,
                    ignorePrevious);

            // Toolbar and menu must be set before Activate is called in CreateAllCommandItems.
            res.HasToolbar = true;
            res.HasMenu = true;
            res.IconList = IconHandler.GetIconListIcons();
            res.MainIconList = IconHandler.GetMainIcons();

            return res;
        }

        private void CreateAllCommandItems()
        {
            // 0 - Assistant
            AddCommandItem(CommandGroupResources.openAssistantButtonCaption, CommandGroupResources.openAssistantButtonHint, 0, "StartDStVAssistantWindow", "EnableInAssembly", CommandButton.ShowAssistant);
            // 1 - NCExport
            AddCommandItem(CommandGroupResources.exportDataButtonCaption, CommandGroupResources.exportDataButtonHint, 3, "ShowNCExportPMP", "EnableInAssembly", CommandButton.NcExport);
            // 2 - Start Assistant
            AddCommandItem(CommandGroupResources.startAssistantButtonCaption, CommandGroupResources.startAssistantButtonHint, 2, "ShowStartAssistantPMP", "EnableInAssembly", CommandButton.ShowAssistantPMP);
            // 3 - Costing database
            AddCommandItem(CommandGroupResources.startCostingDatabaseCaption, CommandGroupResources.startCostingDatabaseHint, 4, "OpenCostingDatabase", "EnableAlways", CommandButton.ShowCostingDatabase);
            // 4 - Settings
            AddCommandItem(CommandGroupResources.settingsButtonCaption, CommandGroupResources.settingsButtonHint, 1, "OpenSettings", "EnableAlways", CommandButton.Settings);

            // Activate only after all items are added.
            commandGroup.Activate();
        }

        /// <summary>
        /// Adds item to Dictionary to store IDs to get subitem within the Group
        /// </summary>
        /// <param name="hint"></param>
        /// <param name="imageListIndex"></param>
        /// <param name="callback"></param>
        /// <param name="enableCallback"></param>
        /// <param name="commandItemId"></param>
        /// <param name="title"></param>
        private void AddCommandItem(string title, string hint, int imageListIndex, string callback, string enableCallback, CommandButton commandItemId)
        {
            ButtonInfo info = new ButtonInfo(title, hint, imageListIndex, callback, enableCallback);
            // The returned index is kept because GetSWCommandId needs it to look up the host
            // command ID.
            int commandId = commandGroup.AddCommandItem(info.Title, info.Hint, info.ImageListIndex, info.CallbackString, info.EnableCallbackString, (int)commandItemId);

            // Add throws on a duplicate button, so each button can be registered only once.
            buttonData.Add(commandItemId, (info, commandId));
        }
    }
}
