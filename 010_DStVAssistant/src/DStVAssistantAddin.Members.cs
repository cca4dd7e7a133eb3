/*
 * Gives the add-in instance a settable messenger property.
 */
using Zenledex.Core.Wrapper;

namespace DStVAssistant
{
    public partial class DStVAssistantAddin
    {
        public Messenger MessengerInstance { get; set; }
    }
}
