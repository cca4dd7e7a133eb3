/*
 * Backs the rule list for one machine. Rules is an observable copy of the setup rules passed in,
 * and the add and remove handlers keep that copy, the owning machine and MachineManager in step.
 * Adding opens a modal RuleDialogView and applies the new rule only when the dialog returns true.
 * Removing acts on SelectedRule. Each command is built on its first get and cached in its field,
 * and a setter can replace it.
 */
using Zenledex.NcCosting.GUI.Commands;
using Zenledex.NcCosting.GUI.Views;
using Zenledex.NcCosting.Machines;
using Zenledex.NcCosting.Machines.ProcessingSteps;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Zenledex.NcCosting.GUI.ViewModels
{
    public class MachineRulesViewModel
    {
        private ICommand addCommand;
        private ICommand removeCommand;

        public Machine OwningMachine { get; set; }
        public ObservableCollection<SetupRule> Rules { get; set; }
        public SetupRule SelectedRule { get; set; }
        public MachineRulesViewModel(ICollection<SetupRule> setupRules, Machine owningMachine)
        {
            // The ObservableCollection constructor copies the items, so changes to Rules do not
            // reach setupRules, and the handlers below update each side themselves.
            Rules = new ObservableCollection<SetupRule>(setupRules);
            OwningMachine = owningMachine;
        }
        public ICommand AddCommand
        {
            get
            {
                if (addCommand == null) addCommand = new GenericCommand(
                    (obj) => true,
                    (obj) => OpenRuleDialog());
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
                if (removeCommand == null) removeCommand = new GenericCommand(
                   (obj) => this.SelectedRule != null,
                   (obj) => RemoveSelectedRule());
                return removeCommand;
            }
            set
            {
                removeCommand = value;
            }
        }

        private void OpenRuleDialog()
        {
            RuleDialogViewModel viewModel = new RuleDialogViewModel();
            RuleDialogView dialog = new RuleDialogView(viewModel);
            // ShowDialog returns a nullable bool, so a dialog that ends with false or null adds
            // nothing.
            if (dialog.ShowDialog() == true)
            {
                OwningMachine.SetupRules.Add(viewModel.Rule);
                Rules.Add(viewModel.Rule);

                Machines.MachineManager.AddRule(OwningMachine, viewModel.Rule);
            }
        }

        private void RemoveSelectedRule()
        {
            if (SelectedRule != null)
            {
                // The rule is kept in a local because SelectedRule is cleared before the rule is
                // passed on for removal.
                SetupRule rule = SelectedRule;
                SelectedRule = null;

                Machines.MachineManager.RemoveRule(this.OwningMachine, rule);
                Rules.Remove(rule);
            }
        }
    }
}
