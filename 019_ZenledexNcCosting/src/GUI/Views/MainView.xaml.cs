using Zenledex.NcCosting.GUI.ViewModels;
using Zenledex.NcCosting.Machines;
using System.Windows;
using System.Windows.Controls;

namespace Zenledex.NcCosting.GUI.Views
{
    /// <summary>
    /// Machines on the left, the selected machine's tools on the right; edits reach the database on Save.
    /// </summary>
    public partial class MainView : UserControl
    {
        public MainView()
        {
            InitializeComponent();
        }

        private void SaveClick(object sender, RoutedEventArgs e) => MachineManager.SaveChanges();

        // A new view model reloads the machines from the database, dropping unsaved edits.
        private void RevertClick(object sender, RoutedEventArgs e) => DataContext = new MainViewModel();
    }
}
