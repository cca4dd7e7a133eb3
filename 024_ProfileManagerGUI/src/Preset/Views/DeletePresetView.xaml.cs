using System.Windows.Controls;

namespace ProfileManager.GUI.Preset.Views {
	/// <summary>
	/// Interaction logic for DeletePresetView.xaml
	/// </summary>
	public partial class DeletePresetView : UserControl {
		/// <summary>
		/// InitializeComponent loads the XAML, which holds only an empty Grid.
		/// </summary>
		public DeletePresetView() {
			InitializeComponent();
		}
	}
}
