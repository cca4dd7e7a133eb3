/*
 * Shows the system error icon, the application name as the title and a localized fatal-error
 * message; OK closes it. ErrorReportDialog opens it when sending a report fails.
 */
using Zenledex.Core.Resources;
using System.Windows;

namespace Zenledex.Core.ErrorHandling
{
    /// <summary>
    /// Interaction logic for FatalErrorDialog.xaml
    /// </summary>
    public partial class FatalErrorDialog
    {
        public FatalErrorDialog(string applicationName)
        {
            InitializeComponent();
            Title = applicationName;
            ImgErrorIcon.Source = WPFHelper.WindowsErrorIconSource();
            GenericMessage.Content = GeneralRes.fatalError;
        }

        private void BtnOkay_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
