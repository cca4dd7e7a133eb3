/*
 * Lists one beam identifier per series and deletes the selected one after the user confirms it in
 * a dialog. Each Loaded event clears the bound collection and refills it through a background
 * loader, so reloading does not duplicate rows. Deleting removes the row from the grid and then
 * deletes the identifier by its ID.
 */
using MaterialDesignThemes.Wpf;
using ProfileManager.GUI.Helper;
using ProfileManager.Models.Profile;
using ProfileManager.Service.Access.User;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace ProfileManager.GUI.Profile.UserControls
{
    /// <summary>
    /// Interaction logic for DeleteSeries.xaml
    /// </summary>
    public partial class DeleteSeries : UserControl
    {
        public ObservableCollection<BeamIdentifier> Identifier { get; set; } = new ObservableCollection<BeamIdentifier>();

        private BackgroundDataLoader<BeamIdentifier> backgroundSeriesLoader;

        public DeleteSeries()
        {
            InitializeComponent();
            // The loader fills this exact collection instance, so assigning a new collection to
            // Identifier would leave the grid bound to one the loader never fills.
            backgroundSeriesLoader = new BackgroundDataLoader<BeamIdentifier>(Identifier);
            Loaded += DeleteSeries_Loaded;
        }

        private void DeleteSeries_Loaded(object sender, RoutedEventArgs e)
        {
            Identifier.Clear();
            InitSeries();
        }

        private void InitSeries()
        {
            backgroundSeriesLoader.Load(() => BeamIdentifierController.GetBeamIdentifierDistinctBySeries());
        }

        private async void Button_Click(object sender, RoutedEventArgs e)
        {
            object listItem = SeriesDataGrid.SelectedItem;
            // Nothing happens when no row is selected.
            if (listItem is BeamIdentifier id)
            {
                Decision decision = new Decision(Properties.Resources.FacadeAdmin_Delete_DecisionTitle, string.Format(Properties.Resources.FacadeAdmin_Delete_DecisionMessage, id.Series), "dialogHost");
                // Returns once the dialog closes, so IsAccepted holds the user's choice.
                await DialogHost.Show(decision, "dialogHost");
                if (decision.IsAccepted)
                {
                    // The row leaves the grid before the delete call is awaited.
                    Identifier.Remove(id);
                    await BeamIdentifierController.DeleteBeamIdentifier(id.ID.Value);
                }
            }

        }

        private void Close(object sender, RoutedEventArgs e)
        {
            // Does nothing when no dialog window is set.
            ProfileManagerDialog.Window?.Close();
        }
    }
}
