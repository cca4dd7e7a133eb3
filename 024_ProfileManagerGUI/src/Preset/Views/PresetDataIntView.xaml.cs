/*
 * Code-behind for a WPF user control; it adds no behavior beyond loading its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace ProfileManager.GUI.Preset.Views
{
    /// <summary>
    /// Interaction logic for PresetDataIntView.xaml
    /// </summary>
    public partial class PresetDataIntView : UserControl
    {
        public PresetDataIntView()
        {
            // Elements named in the markup are unset before this call.
            InitializeComponent();
        }
    }
}
