/*
 * Settings page for the facade root directory. On load it reads the stored setting into the Path
 * field, and the folder browser writes a confirmed choice back to both the field and the setting.
 * The create button runs the database import for that path on a worker thread, while a progress
 * indicator and snackbar messages show its state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using FolderBrowserForWPF;
using PFAC = ProfileManager.Service.Access;
using ProfileManager.Models.Facade;
using MaterialDesignThemes.Wpf;
using Log_ = ProfileManager.Helper.Log;

namespace ProfileManager.GUI.Facade.UserControls
{
    /// <summary>
    /// Interaktionslogik für FacadeSettingPage.xaml
    /// </summary>
    public partial class FacadeSettingPage : UserControl
    {
        public FacadeSettingPage()
        {
            this.InitializeComponent();
            this.Loaded += FacadeSettingPage_Loaded;
        }

        /// <summary>
        /// Key under which the root directory is read and stored; both the load handler and the
        /// folder browser use it.
        /// </summary>
        private const string Settingname = "Facade_Root_Directory";
        private void FacadeSettingPage_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Log_.Write("Facade Settings Page Loading triggerd.");
                // .Result blocks the Loaded handler until the setting is read. Any failure is
                // logged with message and stack trace and then rethrown.
                Path.Text = PFAC.SettingsController.GetSettingValue(Settingname).Result;
                Log_.Write("Facade Settings Page Successfully loaded.");
                InfoText.Content = "";
            }
            catch (Exception ex)
            {
                Log_.Write("An unknown Exception Occured.", ProfileManager.Helper.LogLevel.Error);
                Log_.Write("Error Message : " + ex.Message);
                Log_.Write("Stack Strace : " + ex.StackTrace);
                throw;
            }
        }

        private async void OpenFolderBrowser(object sender, RoutedEventArgs e)
        {
            var dlg = new FolderBrowserForWPF.Dialog();
            dlg.Title = Properties.Resources.FacadeSettings_FolderBrowserTitle;
            // With an empty field the dialog starts at "C:"; otherwise it starts at the current
            // path.
            dlg.FileName = string.IsNullOrEmpty(Path.Text) ? "C:" : Path.Text;

            if (dlg.ShowDialog() == true)
            {
                Path.Text = dlg.FileName;
                // The setting is written only when the dialog is confirmed; cancelling leaves both
                // the field and the setting unchanged.
                PFAC.SettingsController.SetSettingValue(Settingname, Path.Text);
            }
        }

        private async void CreateDataBase(object sender, RoutedEventArgs e)
        {
            ButtonProgressAssist.SetIsIndicatorVisible(this.CreateDatabaseButton, true);
            // Both snackbar messages of this handler stay visible for this five-second span.
            TimeSpan span = new TimeSpan(0, 0, 5);
            // Clearing first makes the new message replace any still queued; when no queue is set,
            // the ?. skips both calls.
            this.InfoSnack.MessageQueue?.Clear();
            this.InfoSnack.MessageQueue?.Enqueue(Properties.Resources.FacadeSettings_CreateWillBeCreated, null, null, null, false, true, span);

            // The text is read here on the UI thread, because WPF controls cannot be accessed from
            // inside the Task.Run work.
            var path = Path.Text;
            await Task.Run(() => {
                Service.Access.Facade.User.ImportController.CreateDatabase(path);
            });

            this.InfoSnack.MessageQueue?.Clear();
            this.InfoSnack.MessageQueue?.Enqueue(Properties.Resources.FacadeSettings_DatabaseSuccessfullyCreated, null, null, null, false, true, span);

            ButtonProgressAssist.SetIsIndicatorVisible(this.CreateDatabaseButton, false);
        }

        private void Close(object sender, RoutedEventArgs e) {
            // Closes the dialog window when one is set; when there is none, the ?. makes this a
            // no-op.
            ProfileManagerDialog.Window?.Close();
        } 
    }
}
