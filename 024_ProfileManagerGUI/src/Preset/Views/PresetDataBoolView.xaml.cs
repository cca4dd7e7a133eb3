/*
 * Code-behind for a WPF user control; everything the control shows is defined in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace ProfileManager.GUI.Preset.Views
{
    /// <summary>
    /// Interaction logic for PresetDataBoolView.xaml
    /// </summary>
    public partial class PresetDataBoolView : UserControl
    {
        public PresetDataBoolView()
        {
            // Loads that markup, so its named elements exist.
            InitializeComponent();
        }
    }
}
