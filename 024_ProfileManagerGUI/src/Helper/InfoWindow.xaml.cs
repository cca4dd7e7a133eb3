/*
 * Window that shows a title and a message, with one button that closes it. It passes no result
 * back to the caller.
 */
using System.Windows;

namespace ProfileManager.GUI.Helper
{
    /// <summary>
    /// Interaction logic for InfoWindow.xaml
    /// </summary>
    public partial class InfoWindow : Window
    {
        public InfoWindow(string titel, string message)
        {
            InitializeComponent();
            Title.Content = titel;
            Message.Text = message;
        }

        private void Okay(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
