using System.Windows.Controls;

namespace ProfileManager.GUI.Preset.Views {
	/// <summary>
	/// Interaction logic for ExportImportView.xaml
	/// </summary>
	public partial class ExportImportView : UserControl {
		/// <summary>
		/// InitializeComponent loads the XAML, which holds only an empty Grid.
		/// </summary>
		public ExportImportView() {
			InitializeComponent();
		}
	}
}
