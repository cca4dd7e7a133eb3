using System.Windows;

namespace Zenledex.MetaData.ProjectManagement.GUI
{
    /// <summary>
    /// Asks for the key and value of a new data entry.
    /// </summary>
    public partial class AddEntryDialog : Window
    {
        public string KeyInput { get; set; }

        public string ValueInput { get; set; }

        public AddEntryDialog()
        {
            DataContext = this;
            InitializeComponent();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
    }
}
