/*
 * Code-behind for the bracing delete view user control; construction only loads the XAML-declared
 * content.
 */
using System.Windows;
using System.Windows.Controls;

namespace ProfileManager.GUI.Bracing.Views
{
    /// <summary>
    /// Interaction logic for BracingDeleteView.xaml
    /// </summary>
    public partial class BracingDeleteView : UserControl
    {
        public BracingDeleteView()
        {
            InitializeComponent();
        }
    }
}
