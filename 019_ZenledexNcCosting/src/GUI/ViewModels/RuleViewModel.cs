/*
 * Declares an internal class with an empty constructor and no other members.
 */
using Zenledex.NcCosting.Machines;

namespace Zenledex.NcCosting.GUI.ViewModels
{
    class RuleViewModel
    {
        public RuleViewModel()
        {

        }
    }
}
