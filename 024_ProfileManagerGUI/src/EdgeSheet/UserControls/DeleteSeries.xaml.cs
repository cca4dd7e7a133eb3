using MaterialDesignThemes.Wpf;
using ProfileManager.GUI.Helper;
using ProfileManager.GUI.Properties;
using ProfileManager.Models.EdgeSheet;
using ProfileManager.Service.Access.EdgeSheet;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace ProfileManager.GUI.EdgeSheet.UserControls
{
    /// <summary>
    /// Interaction logic for DeleteSeries.xaml
    /// </summary>
    public partial class DeleteSeries : UserControl
    {
        /// <summary>
        /// Provides the existing identifier for the user to select
        /// </summary>
        public ObservableCollection<EdgeSheetIdentifier> Identifier { get; set; } = new ObservableCollection<EdgeSheetIdentifier>();

        /// <summary>
        /// A background worker managing the loading of the identifier
        /// </summary>
        private BackgroundDataLoader<EdgeSheetIdentifier> backgroundSeriesLoader;

        public DeleteSeries()
        {
            InitializeComponent();
            // The loader is handed the bound collection, so the loaded identifiers appear in the
            // grid as they arrive.
            backgroundSeriesLoader = new BackgroundDataLoader<EdgeSheetIdentifier>(Identifier);
            Loaded += DeleteSeries_Loaded;
        }

        /// <summary>
        /// Updates the gui after the page has loaded
        /// </summary>
        private void DeleteSeries_Loaded(object sender, RoutedEventArgs e)
        {
            // Emptied on every Loaded so that reopening the control does not add the series to the
            // grid a second time.
            Identifier.Clear();
            InitSeries();
        }

        /// <summary>
        /// Loads the existing series
        /// </summary>
        private void InitSeries()
        {
            backgroundSeriesLoader.Load(EdgeSheetIdentifierController.GetEdgeSheetIdentifier);
        }

        /// <summary>
        /// Deletes a series identifier
        /// </summary>
        private async void Button_Click(object sender, RoutedEventArgs e)
        {
            // The button lives inside the row, so this relies on the grid's selected row being the
            // one that was clicked; with no selection nothing is deleted.
            var selection = SeriesDataGrid.SelectedItem;

            if (selection is EdgeSheetIdentifier identifier)
            {
                var decision = new Decision(
                    ProfileManager.GUI.Properties.Resources.FacadeAdmin_Delete_DecisionTitle,
                    string.Format(ProfileManager.GUI.Properties.Resources.FacadeAdmin_Delete_DecisionMessage, identifier.Series),
                    "dialogHost");

                // Waits until the dialog on the "dialogHost" host is closed before reading the
                // user's decision.
                await DialogHost.Show(decision, "dialogHost");

                if (decision.IsAccepted)
                {
                    // Deleting of existing facades does not make sense because of the relation between series and facade -> no database check is needed
                    Identifier.Remove(identifier);
                    // The row is removed from the grid before the delete call finishes, so the
                    // grid updates right away.
                    await EdgeSheetIdentifierController.DeleteEdgeSheetIdentifier(identifier.ID);
                }
            }
        }

        /// <summary>
        /// Closes the window
        /// </summary>
        private void Close(object sender, RoutedEventArgs e)
        {
            // The window may be absent, so Close is called only when one exists.
            ProfileManagerDialog.Window?.Close();
        }
    }
}
