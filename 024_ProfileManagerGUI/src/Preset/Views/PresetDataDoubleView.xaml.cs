/*
 * Code-behind for a WPF user control with no logic of its own; its content comes from XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ProfileManager.GUI.Preset.Views
{
    /// <summary>
    /// Interaction logic for PresetDataDoubleView.xaml
    /// </summary>
    public partial class PresetDataDoubleView : UserControl
    {
        public PresetDataDoubleView()
        {
            // Builds the visual tree from the markup.
            InitializeComponent();
        }
    }
}
