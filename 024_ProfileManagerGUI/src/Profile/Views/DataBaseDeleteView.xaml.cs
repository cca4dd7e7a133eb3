/*
 * Code-behind for the DataBaseDeleteView user control; its constructor only builds the
 * XAML-defined layout through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace ProfileManager.GUI.Profile.Views
{
    /// <summary>
    /// Interaction logic for DataBaseDeleteView.xaml
    /// </summary>
    public partial class DataBaseDeleteView : UserControl
    {
        public DataBaseDeleteView()
        {
            InitializeComponent();
        }
    }
}
