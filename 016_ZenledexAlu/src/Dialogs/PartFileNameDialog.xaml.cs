using System;
using System.Windows;
using System.Windows.Interop;

namespace Zenledex.Alu
{
    /// <summary>
    /// Asks for the file name under which a joint part is stored, starting from its current name.
    /// </summary>
    public partial class PartFileNameDialog : Window
    {
        public string PartName => NameBox.Text;

        public PartFileNameDialog(string initialName, IntPtr? owner)
        {
            InitializeComponent();
            InitialNameText.Text = "File name for the part " + initialName + ":";
            NameBox.Text = initialName;
            if (owner.HasValue) new WindowInteropHelper(this).Owner = owner.Value;
        }

        private void Ok_Click(object sender, RoutedEventArgs e) => DialogResult = !string.IsNullOrWhiteSpace(NameBox.Text);
    }
}
