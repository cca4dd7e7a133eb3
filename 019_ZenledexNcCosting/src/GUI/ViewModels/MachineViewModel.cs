/*
 * Pairs a machine with a tool list view model built from that machine's tools, with the machine
 * set as their owner.
 */
using Zenledex.NcCosting.Machines;

namespace Zenledex.NcCosting.GUI.ViewModels
{
    public class MachineViewModel
    {
        public Machine Machine { get; set; }
        public ToolViewModel ToolViewModel { get; set; }

        public MachineViewModel(Machine machine)
        {
            Machine = machine;
            ToolViewModel = new ToolViewModel(machine.Tools, machine);
        }
    }
}
