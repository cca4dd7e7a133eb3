/*
 * Code-behind for a user control that only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace ProfileManager.GUI.Facade.UserControls
{
    public partial class Selection : UserControl
    {
        public Selection()
        {
            InitializeComponent();
        }
    }
}
