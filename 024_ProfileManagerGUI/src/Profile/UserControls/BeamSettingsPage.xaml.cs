/*
 * Lets the user pick a beam root directory, stores it as the "Beam_Root_Directory" setting, and
 * imports beams from that directory. The constructor fills the text box from the stored setting.
 * Confirming the folder dialog writes the chosen path back. The create handler reads beams from
 * the path on a worker thread, while a button progress indicator and snackbar messages show its
 * status.
 */
using FolderBrowserForWPF;
using MaterialDesignThemes.Wpf;
using ProfileManager.Service.Access;
using ProfileManager.Service.Access.User;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ProfileManager.GUI.Profile.UserControls
{
    /// <summary>
    /// Interaction logic for BeamSettingsPage.xaml
    /// </summary>
    public partial class BeamSettingsPage : UserControl
    {
        private const string Settingname = "Beam_Root_Directory";

        public BeamSettingsPage()
        {
            InitializeComponent();
            // Reading Result waits for the setting value before the control is shown, so the text
            // box starts with the stored path.
            Path.Text = SettingsController.GetSettingValue(Settingname).Result;
        }

        private async void OpenFolderBrowser(object sender, RoutedEventArgs e)
        {
            Dialog folderBrowserDialog = new Dialog
            {
                Title = Properties.Resources.FacadeSettings_FolderBrowserTitle,
                FileName = string.IsNullOrEmpty(Path.Text) ? "C:" : Path.Text
            };
            if (folderBrowserDialog.ShowDialog() == true)
            {
                Path.Text = folderBrowserDialog.FileName;
                // Only a confirmed dialog changes the text and the setting; cancelling leaves both
                // as they were.
                SettingsController.SetSettingValue(Settingname, Path.Text);
            }
        }

        private async void CreateDatabase(object sender, RoutedEventArgs e)
        {
            ButtonProgressAssist.SetIsIndicatorVisible(CreateDatabaseButton, true);
            TimeSpan snackTiming = new TimeSpan(0, 0, 5);
            InfoSnack.MessageQueue?.Clear();
            InfoSnack.MessageQueue?.Enqueue(Properties.Resources.FacadeSettings_CreateWillBeCreated, null, null, null, false, true, snackTiming);
            // The path is copied to a local because a WPF TextBox may only be read on the UI
            // thread, not inside Task.Run.
            string path = Path.Text;
            await Task.Run(() =>
            {
                ImportController.ReadBeamsFromDirectory(path);
            });
            // Clearing first lets the success message replace the pending notice instead of
            // queuing behind it.
            InfoSnack.MessageQueue?.Clear();
            InfoSnack.MessageQueue?.Enqueue(Properties.Resources.FacadeSettings_DatabaseSuccessfullyCreated, null, null, null, false, true, snackTiming);
            ButtonProgressAssist.SetIsIndicatorVisible(CreateDatabaseButton, false);
        }

        private void Close(object sender, RoutedEventArgs e)
        {
            // Does nothing when no dialog window is set.
            ProfileManagerDialog.Window?.Close();
        }
    }
}
