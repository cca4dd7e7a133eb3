/*
 * A modal prompt for the name of a joint; it can be owned by a native window handle and exposes
 * the typed text.
 */
using System;
using System.Windows;
using System.Windows.Interop;

namespace Zenledex.Alu
{
    /// <summary>
    /// Asks for the name of a new joint.
    /// </summary>
    public partial class ConnectionNameDialog : Window
    {
        public string ConnectionName => NameBox.Text;

        public ConnectionNameDialog(IntPtr? owner)
        {
            InitializeComponent();
            if (owner.HasValue) new WindowInteropHelper(this).Owner = owner.Value;
        }

        /// <summary>
        /// Blank or whitespace input sets DialogResult to false, which still closes the dialog, so
        /// callers must check the result.
        /// </summary>
        private void Ok_Click(object sender, RoutedEventArgs e) => DialogResult = !string.IsNullOrWhiteSpace(NameBox.Text);
    }
}
