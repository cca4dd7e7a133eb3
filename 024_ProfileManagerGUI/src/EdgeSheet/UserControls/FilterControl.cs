/*
 * User control that owns an EdgeSheetFilter, created with the control and replaceable through its
 * public setter.
 */
using System.Windows.Controls;

namespace ProfileManager.GUI.EdgeSheet.UserControls
{
    public partial class Filter : UserControl
    {
        public EdgeSheetFilter EdgeSheetFilter { get; set; } = new EdgeSheetFilter();

        public Filter()
        {
            InitializeComponent();
        }
    }
}
