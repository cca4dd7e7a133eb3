/*
 * Code-behind for the BeamAdminPage user control; its constructor only builds the XAML-defined
 * layout through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace ProfileManager.GUI.Profile.UserControls
{
    /// <summary>
    /// Interaction logic for BeamAdminPage.xaml
    /// </summary>
    public partial class BeamAdminPage : UserControl
    {
        public BeamAdminPage()
        {
            InitializeComponent();
        }
    }
}
