/*
 * Code-behind for a WPF user control whose whole layout is declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ProfileManager.GUI.Preset.Views
{
    /// <summary>
    /// Interaction logic for PresetDataView.xaml
    /// </summary>
    public partial class PresetDataView : UserControl
    {
        public PresetDataView()
        {
            // Loads the markup before the control is shown.
            InitializeComponent();
        }
    }
}
