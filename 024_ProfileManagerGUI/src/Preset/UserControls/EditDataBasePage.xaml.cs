using System.Windows.Controls;

namespace ProfileManager.GUI.Preset.UserControls
{
    /// <summary>
    /// Interaction logic for EditDataBasePage.xaml
    /// </summary>
    public partial class EditDataBasePage : UserControl
    {
        /// <summary>
        /// The XAML holds only an empty grid, so nothing else is set up.
        /// </summary>
        public EditDataBasePage()
        {
            InitializeComponent();
        }
    }
}
