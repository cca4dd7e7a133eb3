/*
 * Backs the machine configuration view. It loads machines from the database and wraps each one in
 * a MachineViewModel. As machines are added or removed, it keeps that list and MachineManager in
 * step. Add opens a modal dialog, and Remove is enabled only while a machine is selected.
 */
using Zenledex.NcCosting.GUI.Commands;
using Zenledex.NcCosting.GUI.Properties;
using Zenledex.NcCosting.GUI.Resources;
using Zenledex.NcCosting.GUI.Views;
using Zenledex.NcCosting.Machines;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;

namespace Zenledex.NcCosting.GUI.ViewModels
{
    public class MainViewModel
    {
        public ObservableCollection<MachineViewModel> Machines { get; set; }
        public MachineViewModel SelectedMachine { get; set; }

        public Stream AddMachineImage { get; set; }
        public Stream RemoveMachineImage { get; set; }

        ICommand addCommand;
        ICommand removeCommand;

        public MainViewModel()
        {
            // The button images are read from embedded resource bytes into in-memory streams.
            AddMachineImage = new MemoryStream(ResIcons.machine_add);
            RemoveMachineImage = new MemoryStream(ResIcons.machine_remove);
            // Machines is built from MachineManager.Machines right after this load, so it reflects
            // whatever the load produced.
            MachineManager.LoadFromDatabase();
            Machines = new ObservableCollection<MachineViewModel>(MachineManager.Machines.Select(machine => new MachineViewModel(machine)));
        }

        public ICommand AddCommand
        {
            get
            {
                if (addCommand == null)
                {
                    addCommand = new GenericCommand(obj => true,
                        obj => OpenMachineDialog());
                }
                return addCommand;
            }
            set
            {
                addCommand = value;
            }
        }

        public ICommand RemoveCommand
        {
            get
            {
                if (removeCommand == null)
                {
                    // Remove needs a selection. RemoveSelectedMachine relies on this and does not
                    // check for null itself.
                    removeCommand = new GenericCommand(obj => SelectedMachine != null,
                        obj => RemoveSelectedMachine());
                }
                return removeCommand;
            }
            set
            {
                removeCommand = value;
            }
        }

        private void RemoveSelectedMachine()
        {
            // The manager is updated first, then the wrapper is taken out of the displayed list.
            var machine = SelectedMachine.Machine;
            MachineManager.RemoveMachine(machine);
            Machines.Remove(SelectedMachine);
        }

        private void OpenMachineDialog()
        {
            var machineDialogViewModel = new MachineDialogViewModel();
            var machineDialogView = new MachineDialogView(machineDialogViewModel);
            var result = machineDialogView.ShowDialog();
            // Only an accepted dialog adds a machine; a cancelled or closed dialog leaves both the
            // displayed list and the manager unchanged.
            if(result.HasValue && result.Value)
            {
                Machines.Add(new MachineViewModel(machineDialogViewModel.Machine));
                MachineManager.AddMachine(machineDialogViewModel.Machine);
            }
            
        }

    }
}
