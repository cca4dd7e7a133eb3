/*
 * Code-behind for a modal error window that shows a title, a message and optional details, and
 * offers a send action only when a report object is supplied. Ok closes the window; Send runs the
 * report first and then closes it.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace Zenledex.Errors.Guis
{
    public partial class ErrorDialog : Window
    {
        private readonly IErrorReport report;

        public ErrorDialog(string title, string message, string details, IErrorReport report)
        {
            this.report = report;

            InitializeComponent();

            // A null title or message throws after the window has been built; null details are
            // shown as empty text.
            Title = title ?? throw new ArgumentNullException(nameof(title));
            MessageText.Text = message ?? throw new ArgumentNullException(nameof(message));
            DetailText.Text = details ?? string.Empty;
            // Hidden rather than Collapsed, so the button keeps its space in the layout.
            SendButton.Visibility = report != null ? Visibility.Visible : Visibility.Hidden;

            // set error icon
            // The icon handle is converted because WPF cannot use System.Drawing images directly.
            ErrorImage.Source = Imaging.CreateBitmapSourceFromHIcon(SystemIcons.Error.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }

        public ErrorDialog(string title, string message, string details) : this(title, message, details, null)
        {
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void SendButton_Click(object sender, RoutedEventArgs e)
        {
            report?.Send();
            Close();
        }
    }
}
