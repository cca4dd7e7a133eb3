/*
 * WPF code-behind for a user control, with click handlers for update and filter buttons and a
 * handler for selection changes in a tree view.
 */
namespace Zenledex.MetaData.PositionNumbers.GUI
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class ManagementControl : UserControl
    {
        public ManagementControl()
        {
            // Loads the companion XAML and hooks up its named elements and handlers, so it must
            // run before any of them are used.
            this.InitializeComponent();
        }

        private void UpdateButton_Click(object sender, RoutedEventArgs e)
        {
        }

        private void FilterButton_Click(object sender, RoutedEventArgs e)
        {
        }

        private void ManagementTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
        }
    }
}
