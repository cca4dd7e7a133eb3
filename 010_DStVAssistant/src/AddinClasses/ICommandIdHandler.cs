/*
 * Maps a CommandButton value to the host command ID for that button.
 */
using Zenledex.Core.Wrapper.CommandManagerClasses;

namespace DStVAssistant.AddinClasses
{
    internal interface ICommandIdHandler
    {
        int GetSWCommandId(CommandButton commandItemId);
    }
}
