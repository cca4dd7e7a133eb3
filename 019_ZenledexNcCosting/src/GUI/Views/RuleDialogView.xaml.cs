using Zenledex.NcCosting.GUI.ViewModels;
using System.Windows;

namespace Zenledex.NcCosting.GUI.Views
{
    /// <summary>
    /// Edits a new setup rule; OK closes it with a true dialog result.
    /// </summary>
    public partial class RuleDialogView : Window
    {
        public RuleDialogView(RuleDialogViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        private void OkClick(object sender, RoutedEventArgs e) => DialogResult = true;
    }
}
