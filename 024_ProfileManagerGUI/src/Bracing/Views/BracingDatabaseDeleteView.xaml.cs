/*
 * Code-behind for the bracing database delete view; its constructor only builds the controls
 * declared in the XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ProfileManager.GUI.Bracing.Views
{
    /// <summary>
    /// Interaction logic for BracingDatabaseDeleteView.xaml
    /// </summary>
    public partial class BracingDatabaseDeleteView : UserControl
    {
        public BracingDatabaseDeleteView()
        {
            InitializeComponent();
        }
    }
}
