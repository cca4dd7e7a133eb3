/*
 * Numeric IDs for the add-in's toolbar and menu buttons.
 */
#pragma warning disable S4487
namespace DStVAssistant.AddinClasses
{
    internal enum CommandButton
    {
        NcExport = 1,
        ShowAssistant = 3,
        ShowAssistantPMP = 4,
        Settings = 6,
        Signatures = 7,
        ShowCostingDatabase = 8
    }
}
