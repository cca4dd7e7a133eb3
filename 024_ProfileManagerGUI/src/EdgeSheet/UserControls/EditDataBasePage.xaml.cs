/*
 * Code-behind for a user control that only builds its XAML-defined content and adds no behaviour.
 */
using System.Windows.Controls;

namespace ProfileManager.GUI.EdgeSheet.UserControls
{
    /// <summary>
    /// Interaction logic for EditDataBasePage.xaml
    /// </summary>
    public partial class EditDataBasePage : UserControl
    {
        public EditDataBasePage()
        {
            InitializeComponent();
        }
    }
}
