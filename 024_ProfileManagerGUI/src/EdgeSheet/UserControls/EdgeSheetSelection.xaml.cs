/*
 * Exposes the filter and series-selection controls hosted in this user control to callers; both
 * button handlers close the shared dialog window, if one exists, without further action.
 */
using System.Windows.Controls;

namespace ProfileManager.GUI.EdgeSheet.UserControls
{
    /// <summary>
    /// Interaction logic for EdgeSheetSelection.xaml
    /// </summary>
    public partial class EdgeSheetSelection : UserControl
    {
        public EdgeSheetFilter EdgeSheetFilter => FilterConfig.EdgeSheetFilter;
        public SeriesSelection SeriesSelection => SeriesSelectionControll;



        public EdgeSheetSelection()
        {
           InitializeComponent();
        }
        private void Select(object sender, System.Windows.RoutedEventArgs e)
        {
            ProfileManagerDialog.Window?.Close();
        }
        private void Close(object sender, System.Windows.RoutedEventArgs e)
        {
              ProfileManagerDialog.Window?.Close();
        }
    }
}
