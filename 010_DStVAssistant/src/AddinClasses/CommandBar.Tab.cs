/*
 * Finds or builds the assembly document tab for the application name on the command manager,
 * keeping an existing tab unless the command group changed.
 */
using DStVAssistant.Branding;
using SolidWorks.Interop.swconst;
using System.Linq;
using Zenledex.Core.Wrapper.CommandManagerClasses;

namespace DStVAssistant.AddinClasses
{
  public partial class CommandBar
  {
    private CommandManager commandManager;

    /// <summary>
    /// The assembly tab holding the group's buttons; a tab left from an older button set is built anew.
    /// </summary>
    private void CreateAssemblyCommandTab(ICommandIdHandler commandIds, bool groupDiffersFromRegistry)
    {
      var commandTab = commandManager.GetCommandTab(swDocumentTypes_e.swDocASSEMBLY, BrandingConstants.ApplicationName);
      // An existing tab is removed only when the group differs from the registry; otherwise the
      // early return below keeps that tab and its buttons as they are.
      if (commandTab != null && groupDiffersFromRegistry)
      {
        commandManager.RemoveCommandTab(commandTab);
        commandTab = null;
      }
      if (commandTab != null)
        return;

      commandTab = commandManager.AddCommandTab(swDocumentTypes_e.swDocASSEMBLY, BrandingConstants.ApplicationName);
      var buttons = new[] { CommandButton.ShowAssistant, CommandButton.NcExport, CommandButton.ShowAssistantPMP, CommandButton.ShowCostingDatabase, CommandButton.Settings };
      // Both arrays are built from the same buttons list, so they stay parallel: one TextBelow
      // entry for each command id, in button order.
      commandTab.AddCommandTabBoxFilled(buttons.Select(commandIds.GetSWCommandId).ToArray(), buttons.Select(_ => TextDisplay.TextBelow).ToArray());
    }
  }
}
