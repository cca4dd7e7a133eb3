/*
 * Code-behind for the CreateDataBaseView user control; its constructor only builds the
 * XAML-defined layout through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace ProfileManager.GUI.Profile.Views
{
    /// <summary>
    /// Interaction logic for CreateDataBaseView.xaml
    /// </summary>
    public partial class CreateDataBaseView : UserControl
    {
        public CreateDataBaseView()
        {
            InitializeComponent();
        }
    }
}
