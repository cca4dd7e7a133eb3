using System.Windows;
using System.Windows.Controls;

namespace ProfileManager.GUI.Profile.Views
{
    /// <summary>
    /// Interaction logic for DeleteView.xaml
    /// </summary>
    public partial class DeleteView : UserControl
    {
        public DeleteView()
        {
            // Loads the XAML layout; named elements are unavailable until this runs.
            InitializeComponent();
        }
    }
}
