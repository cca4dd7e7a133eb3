/*
 * Code-behind for the custom joint database delete view user control, doing nothing beyond
 * building its XAML-defined content on construction.
 */
using System.Windows;
using System.Windows.Controls;

namespace ProfileManager.GUI.CustomConnection.Views
{
    /// <summary>
    /// Interaction logic for CustumJointDataBaseDeleteView.xaml
    /// </summary>
    public partial class CustumJointDataBaseDeleteView : UserControl
    {
        public CustumJointDataBaseDeleteView()
        {
            InitializeComponent();
        }
    }
}
