using System.Windows;
using System.Windows.Controls;

namespace ProfileManager.GUI.Preset.Views
{
    /// <summary>
    /// Interaction logic for ImportView.xaml
    /// </summary>
    public partial class ImportView : UserControl
    {
        public ImportView()
        {
            // Builds this view from ImportView.xaml; any code touching named elements must come
            // after this.
            InitializeComponent();
        }
    }
}
