/*
 * Builds and removes the add-in's command UI and resolves the icon files it uses. The CommandBar
 * constructor gets the command manager for the add-in's id, creates the command group and builds
 * the assembly tab, passing whether the group differs from the registry. ReleaseComObjects removes
 * that group and then releases and clears the manager, so it can run only once per instance.
 * IconHandler expands a base name into six PNG paths of increasing size under the install folder.
 */
using SolidWorksWrapper = Zenledex.Core;

namespace DStVAssistant.AddinClasses
{
  public partial class CommandBar
  {

    public CommandBar()
    {
      commandManager = SolidWorksWrapper.Solidworks.GetCommandManager(DStVAssistantAddin.Instance.Application.AddinId);

      var dstvaCommandGroup = new DStVACommandGroup(commandManager);
      CreateAssemblyCommandTab(dstvaCommandGroup, dstvaCommandGroup.GroupDiffersFromRegistry);
    }

    public void ReleaseComObjects()
    {
      // The group has to be removed while the manager is still held, because the manager is
      // released and nulled right after.
      commandManager.RemoveCommandGroup(DStVACommandGroup.CommandGroupId, true);
      commandManager.ReleaseComObjects();
      commandManager = null;
    }
  }

  public static class IconHandler
  {
    /// <summary>
    /// Evaluated the first time IconHandler is used, so DStVAssistantAddin.Instance and its
    /// InstallPath must be set by then.
    /// </summary>
    private static readonly string IconPath = System.IO.Path.Combine(DStVAssistantAddin.Instance.InstallPath, "DeployData", "Icons");

    public static string[] CreateIconListFromName(string iconPath, string iconBaseName, bool checkFilesExist = true)
    {
      // For base name "nc_export" the first entry is IconPath\nc_export_20.png and the last is
      // IconPath\nc_export_128.png, always in this order.
      string[] array = new string[6]
      {
        System.IO.Path.Combine(iconPath, iconBaseName + "_20.png"),
        System.IO.Path.Combine(iconPath, iconBaseName + "_32.png"),
        System.IO.Path.Combine(iconPath, iconBaseName + "_40.png"),
        System.IO.Path.Combine(iconPath, iconBaseName + "_64.png"),
        System.IO.Path.Combine(iconPath, iconBaseName + "_96.png"),
        System.IO.Path.Combine(iconPath, iconBaseName + "_128.png")
      };
      if (checkFilesExist)
        EnsureAllFilesExist(array);

      return array;
    }

    /// <summary>
    /// Throws on the first missing file, so later entries are not checked.
    /// </summary>
    public static void EnsureAllFilesExist(string[] fileList)
    {
      foreach (var filename in fileList)
      {
        if (!System.IO.File.Exists(filename))
        {
          throw new System.IO.FileNotFoundException("File " + filename + " could not be found");
        }
      }
    }

    public static string[] GetIconListIcons()
    {
      return CreateIconListFromName(IconPath, "Icon-List");
    }

    public static string[] GetMainIcons()
    {
      return CreateIconListFromName(IconPath, "nc_export");
    }
  }
}
