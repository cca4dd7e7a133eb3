/*
 * Modal text-input dialog: the caller may pass a starting value, the window binds to its own
 * InputValue, and OK sets DialogResult to true so the caller knows to read InputValue.
 */
using System.Windows;

namespace Zenledex.MetaData.ProjectManagement.GUI
{
    /// <summary>
    /// Interaction logic for ValueChangeDialog.xaml
    /// </summary>
    public partial class ValueChangeDialog : Window
    {
        public string InputValue { get; set; }

        public ValueChangeDialog()
        {
            DataContext = this;
            InitializeComponent();
        }

        public ValueChangeDialog(string value)
        {
            // Assigned before InitializeComponent so the markup's bindings see the value when
            // first read.
            InputValue = value;
            DataContext = this;
            InitializeComponent();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            InputTextBox.Focus();
        }
    }
}
