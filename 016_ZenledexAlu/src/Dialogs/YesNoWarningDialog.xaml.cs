using System;
using System.Windows;
using System.Windows.Interop;

namespace Zenledex.Alu
{
    /// <summary>
    /// Shows a warning and asks yes or no; yes makes ShowDialog return true.
    /// </summary>
    public partial class YesNoWarningDialog : Window
    {
        public YesNoWarningDialog(string message, IntPtr? owner)
        {
            InitializeComponent();
            MessageText.Text = message;
            if (owner.HasValue) new WindowInteropHelper(this).Owner = owner.Value;
        }

        private void Yes_Click(object sender, RoutedEventArgs e) => DialogResult = true;
    }
}
