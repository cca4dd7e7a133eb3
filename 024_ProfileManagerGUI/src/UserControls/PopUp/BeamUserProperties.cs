/*
 * Read-only grid of a beam's user properties. The two columns are added once in the constructor,
 * and setting Beam only swaps the grid's item source.
 */
using ProfileManager.Models.Profile;
using System.Windows.Controls;
using System.Windows.Data;

namespace ProfileManager.GUI.UserControls.PopUp
{
    /// <summary>
    /// Lists the user properties of the beam shown, name and value.
    /// </summary>
    public class BeamUserProperties : UserControl
    {
        /// <summary>
        /// AutoGenerateColumns is off, so only the two columns added below appear.
        /// </summary>
        private readonly DataGrid grid = new DataGrid { AutoGenerateColumns = false, IsReadOnly = true };
        private Beam beam;

        public BeamUserProperties()
        {
            // The path reads Name through each item's UserProperty. When UserProperty is null, the
            // cell stays empty and nothing is thrown.
            grid.Columns.Add(new DataGridTextColumn { Header = "Name", Binding = new Binding("UserProperty.Name") });
            grid.Columns.Add(new DataGridTextColumn { Header = "Value", Binding = new Binding("Value") });
            Content = grid;
        }

        public Beam Beam
        {
            get => beam;
            // A null beam sets ItemsSource to null, which empties the grid.
            set { beam = value; grid.ItemsSource = beam?.BeamUserProperties; }
        }
    }
}
