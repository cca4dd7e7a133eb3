using System.Windows.Controls;

namespace Zenledex.Core.GUI.WpfControl
{
    /// <summary>
    /// Interaction logic for Selectionbox.xaml
    /// </summary>
    public partial class Selectionbox : UserControl
    {
        /// <summary>
        /// Thin wrapper around a single ListBox named Listbox.
        /// </summary>
        public Selectionbox()
        {
            InitializeComponent();
        }
    }
}
