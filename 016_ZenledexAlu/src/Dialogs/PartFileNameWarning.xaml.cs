using System;
using System.Windows;
using System.Windows.Interop;

namespace Zenledex.Alu
{
    /// <summary>
    /// Warns that a part keeps its original file name; the box stops later warnings.
    /// </summary>
    public partial class PartFileNameWarning : Window
    {
        public bool SuppressWarning => SuppressBox.IsChecked == true;

        public PartFileNameWarning(IntPtr? owner)
        {
            InitializeComponent();
            if (owner.HasValue) new WindowInteropHelper(this).Owner = owner.Value;
        }

        private void Yes_Click(object sender, RoutedEventArgs e) => DialogResult = true;
    }
}
