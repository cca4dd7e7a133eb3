/*
 * Holds a new Machine given the placeholder name "Name", and exposes that Machine's Name as a
 * pass-through property, so edits to Name write straight into the Machine.
 */
using Zenledex.NcCosting.GUI.Commands;
using Zenledex.NcCosting.GUI.Views;
using Zenledex.NcCosting.Machines;
using Zenledex.NcCosting.Machines.ProcessingSteps;

namespace Zenledex.NcCosting.GUI.ViewModels
{
    public class MachineDialogViewModel
    {
        private readonly Machine machine;
        public Machine Machine { get => machine; }
        public string Name { get => machine.Name; set => machine.Name = value; }
        public MachineDialogViewModel()
        {
            machine = new Machine();
            machine.Name = "Name";
        }
    }
}
