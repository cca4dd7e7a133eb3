using Zenledex.Core.PmpClasses;

namespace DStVAssistant.AddinClasses
{
    /// <summary>
    /// Handler base of the add-in's pages: messages go through the add-in's messenger.
    /// </summary>
    public abstract class DStVAPmpHandlerBase : PmpHandlerBase
    {
        protected DStVAPmpHandlerBase(IBasicPmpHandle pmp) : base(pmp, DStVAssistantAddin.messengerInstance)
        {
        }
    }
}
