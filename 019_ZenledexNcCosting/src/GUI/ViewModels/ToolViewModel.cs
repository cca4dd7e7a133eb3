/*
 * Backs one machine's tool list: it shows the tools, adds them through a modal dialog, removes the
 * selected one, and opens a window for the machine's setup rules. Tools is a separate collection
 * copied from the machine's tools. Each change is therefore applied both to the displayed list and
 * to MachineManager, and additions also go to the machine's own tool collection.
 */
using Zenledex.NcCosting.GUI.Commands;
using Zenledex.NcCosting.GUI.Properties;
using Zenledex.NcCosting.GUI.Resources;
using Zenledex.NcCosting.GUI.Views;
using Zenledex.NcCosting.Machines;
using Zenledex.NcCosting.Machines.ProcessingSteps;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Zenledex.NcCosting.GUI.ViewModels
{
    public class ToolViewModel
    {
        public Machine OwningMachine { get; set; }
        public ObservableCollection<Tool> Tools { get; set; }
        public Tool SelectedTool { get; set; }
        /// <summary>
        /// Static, so the step and domain lists are built once and shared by every instance.
        /// </summary>
        public static List<ProcessingStepType> ProcessingSteps { get; set; } = ((ProcessingStepType[])Enum.GetValues(typeof(ProcessingStepType))).ToList();
        public static List<DomainType> DomainTypes { get; set; } = ((DomainType[])Enum.GetValues(typeof(DomainType))).ToList();
        public System.IO.Stream AddToolImage { get; set; }
        public System.IO.Stream RemoveToolImage { get; set; }

        ICommand addCommand;
        ICommand removeCommand;
        ICommand rulesCommand;

        /// <summary>
        /// The observable collection copies the passed tools, so later changes to one collection do
        /// not appear in the other.
        /// </summary>
        public ToolViewModel(ICollection<Tool> tools, Machine owningMachine)
        {
            AddToolImage = new System.IO.MemoryStream(ResIcons.tool_add);
            RemoveToolImage = new System.IO.MemoryStream(ResIcons.tool_remove);
            OwningMachine = owningMachine;
            Tools = new ObservableCollection<Tool>(tools);
        }

        public ICommand AddCommand 
        {
            get
            {
                if (addCommand == null)
                {
                    addCommand = new GenericCommand(obj=>true,
                        obj =>OpenToolDialog());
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
                    // Enabled only while a tool is selected, and RemoveSelectedTool checks the
                    // selection again before acting.
                    removeCommand = new GenericCommand(obj => SelectedTool != null,
                        obj => RemoveSelectedTool());
                }
                return removeCommand;
            }
            set
            {
                removeCommand = value;
            }
        }

        private void RemoveSelectedTool()
        {
            if (SelectedTool != null)
            {
                var tool = SelectedTool;
                // The selection is cleared before the tool is removed, and the manager is told
                // before the displayed list changes.
                SelectedTool = null;
                MachineManager.RemoveTool(OwningMachine, tool);
                Tools.Remove(tool);
            }
        }

        private void OpenToolDialog()
        {
            var toolViewModel = new ToolDialogViewModel();
            var toolView = new ToolDialogView(toolViewModel);
            var result = toolView.ShowDialog();
            // Only an accepted dialog adds the tool. It goes to the machine's collection, then the
            // displayed list, then the manager, in that order.
            if(result.HasValue && result.Value)
            {
                OwningMachine.Tools.Add(toolViewModel.Tool);
                Tools.Add(toolViewModel.Tool);
                MachineManager.AddTool(OwningMachine, toolViewModel.Tool);
            }
        }
        public ICommand RulesCommand
        {
            get
            {
                if (rulesCommand == null)
                {
                    rulesCommand = new GenericCommand(obj => true,
                        obj => OpenRulesWindow());
                }
                return rulesCommand;
            }
            set
            {
                rulesCommand = value;
            }
        }

        private void OpenRulesWindow()
        {
            // The rules window edits the owning machine's SetupRules and opens without blocking.
            // Each call creates a new window, so several can be open at once.
            var ruleViewModel = new MachineRulesViewModel(OwningMachine.SetupRules, OwningMachine);
            var ruleView = new MachineRulesView();
            ruleView.DataContext = ruleViewModel;
            var ruleWindow = new Window
            {
                Title = "Setup Rules",
                Content = ruleView,
                Height = 200,
                MinHeight = 200,
                Width = 360,
                MinWidth = 360
            };
            ruleWindow.Show();
        }
    }
}
