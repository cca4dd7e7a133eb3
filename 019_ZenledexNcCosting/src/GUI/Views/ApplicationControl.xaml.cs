/*
 * Creates an ApplicationControlViewModel from an empty string list and sets it as DataContext
 * after InitializeComponent, so the XAML bindings resolve against that view model.
 */
using Zenledex.NcCosting.GUI.ViewModels;
using Zenledex.NcCosting.Machines;
using Zenledex.NcCosting.Machines.ProcessingSteps;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Windows;
using System.Windows.Controls;

namespace Zenledex.NcCosting.GUI.Views
{
    public partial class ApplicationControl : UserControl
    {
        private readonly ApplicationControlViewModel viewModel;
        public ApplicationControl()
        {
            viewModel = new ApplicationControlViewModel(new List<string>());
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
