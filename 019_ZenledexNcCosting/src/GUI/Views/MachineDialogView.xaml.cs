using Zenledex.NcCosting.GUI.ViewModels;
using System.Windows;

namespace Zenledex.NcCosting.GUI.Views
{
    /// <summary>
    /// Asks for the name of a new machine; OK closes it with a true dialog result.
    /// </summary>
    public partial class MachineDialogView : Window
    {
        public MachineDialogView(MachineDialogViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        private void OkClick(object sender, RoutedEventArgs e) => DialogResult = true;
    }
}
