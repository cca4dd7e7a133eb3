using System.Windows;
using System.Windows.Controls;

namespace ProfileManager.GUI.Preset.Views
{
    /// <summary>
    /// Interaction logic for ExportView.xaml
    /// </summary>
    public partial class ExportView : UserControl
    {
        public ExportView()
        {
            // Builds this view from ExportView.xaml; any code touching named elements must come
            // after this.
            InitializeComponent();
        }
    }
}
