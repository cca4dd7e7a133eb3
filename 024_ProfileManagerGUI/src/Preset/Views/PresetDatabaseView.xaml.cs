/*
 * Code-behind for a WPF user control; the constructor only loads the layout declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ProfileManager.GUI.Preset.Views
{
    /// <summary>
    /// Interaction logic for PresetDatabaseView.xaml
    /// </summary>
    public partial class PresetDatabaseView : UserControl
    {
        public PresetDatabaseView()
        {
            // Creates the elements declared in the markup.
            InitializeComponent();
        }
    }
}
