using System.Windows;
using System.Windows.Controls;

namespace Zenledex.NcCosting.GUI.Views
{
    /// <summary>
    /// The setup rules of one machine, shown in a window of its own.
    /// </summary>
    public partial class MachineRulesView : UserControl
    {
        public MachineRulesView()
        {
            InitializeComponent();
        }

        private void CloseClick(object sender, RoutedEventArgs e) => Window.GetWindow(this)?.Close();
    }
}
