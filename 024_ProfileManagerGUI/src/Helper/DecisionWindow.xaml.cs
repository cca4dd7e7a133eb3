/*
 * Standalone window version of the decision prompt, showing a title and a message. Both buttons
 * close the window, and only Okay sets IsAccepted, which callers read after the window has closed.
 */
using System.Windows;

namespace ProfileManager.GUI.Helper
{
    /// <summary>
    /// Interaction logic for DecisionWindow.xaml
    /// </summary>
    public partial class DecisionWindow : Window
    {
        /// <summary>
        /// Stays false when the window is closed by Cancel or by any means other than Okay.
        /// </summary>
        public bool IsAccepted = false;

        public DecisionWindow(string titel, string message)
        {
            InitializeComponent();
            Title.Content = titel;
            Message.Text = message;
        }

        private void Okay(object sender, RoutedEventArgs e)
        {
            IsAccepted = true;
            this.Close();
        }

        private void Cancel(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
