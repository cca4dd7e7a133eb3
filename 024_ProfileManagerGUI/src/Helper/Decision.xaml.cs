/*
 * Dialog body for a MaterialDesign DialogHost that shows a title and a message and records whether
 * the user confirmed. Both buttons close the host named by dialogidentifier. Callers read
 * IsAccepted after the dialog closes, and it stays false on cancel or on any other way of closing.
 */
using MaterialDesignThemes.Wpf;
using System.Windows;
using System.Windows.Controls;

namespace ProfileManager.GUI.Helper
{
    /// <summary>
    /// Interaction logic for Decision.xaml
    /// </summary>
    public partial class Decision : UserControl
    {
        /// <summary>
        /// Has to match the Identifier of the DialogHost showing this control, or Close will not
        /// target that host.
        /// </summary>
        public string dialogidentifier;

        public bool IsAccepted = false;

        public Decision(string titel, string message, string dialogIdentifier)
        {
            InitializeComponent();
            Title.Content = titel;
            Message.Text = message;
            dialogidentifier = dialogIdentifier;
        }

        private void Okay(object sender, RoutedEventArgs e)
        {
            // Set before the host is closed, so the value is already in place when the dialog
            // ends.
            IsAccepted = true;
            DialogHost.Close(dialogidentifier);
        }

        private void Cancel(object sender, RoutedEventArgs e)
        {
            DialogHost.Close(dialogidentifier);
        }
    }
}
