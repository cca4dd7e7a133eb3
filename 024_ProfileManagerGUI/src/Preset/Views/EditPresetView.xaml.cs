using System.Windows.Controls;

namespace ProfileManager.GUI.Preset.Views {
	/// <summary>
	/// Interaction logic for EditPresetView.xaml
	/// </summary>
	public partial class EditPresetView : UserControl {
		/// <summary>
		/// InitializeComponent loads the XAML, which holds only an empty Grid.
		/// </summary>
		public EditPresetView() {
			InitializeComponent();
		}
	}
}
