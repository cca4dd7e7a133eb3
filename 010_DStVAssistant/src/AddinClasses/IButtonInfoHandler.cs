/*
 * Lets callers look up a button's stored info by its CommandButton value.
 */
using Zenledex.Core.Wrapper.CommandManagerClasses;

namespace DStVAssistant.AddinClasses
{
    internal interface IButtonInfoHandler
    {
        ButtonInfo GetButtonInfo(CommandButton commandItemId);
    }
}
