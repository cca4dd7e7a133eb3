/*
 * Code-behind for the custom joint delete view; the constructor just calls InitializeComponent to
 * create its XAML controls.
 */
using System.Windows;
using System.Windows.Controls;

namespace ProfileManager.GUI.CustomConnection.Views
{
    /// <summary>
    /// Interaction logic for CustomJointDeleteView.xaml
    /// </summary>
    public partial class CustomJointDeleteView : UserControl
    {
        public CustomJointDeleteView()
        {
            InitializeComponent();
        }
    }
}
