/*
 * Settings page for sharing joints through a remote joint database folder. The constructor loads
 * the sharing options and enables the path box, browse button and both sharing toggles only when
 * sharing is on; EnableJointSharingToggle_Click keeps them in step after that. CheckSettings
 * parses the path, connects to the database to read its status, offers to initialize an
 * uninitialized database, and turns any failing status or exception into the page's error.
 * SaveSettings writes the path and the two sharing flags only while sharing is enabled, so turning
 * sharing off keeps the last saved values.
 */
using Zenledex.Alu;
using Zenledex.Alu.Sqlite;
using Zenledex.Types.Settings;

using System;
using System.Windows;
using System.Windows.Controls;

namespace Zenledex.AluFrame.SettingsGui
{
    /// <summary>
    /// Interaction logic for NetworkSettingsPage.xaml
    /// </summary>
    public partial class NetworkSettingsPage : SettingsWindowPage
    {
        private readonly Settings Settings;
        private readonly System.IO.DirectoryInfo InstallFolder;

        public NetworkSettingsPage(Settings settings, SettingsWindow window, System.IO.DirectoryInfo installFolder)
            : base("Network", Strings.Network, window)
        {
            Settings = settings;
            InstallFolder = installFolder;
            InitializeComponent();
            EnableJointSharingLabel.Text = Strings.EnableJointSharing;
            SharePathLabel.Text = Strings.JointSharePath;
            BrowsePathButton.Content = Strings.BrowseCommand;
            AlwaysShareLabel.Text = Strings.AlwaysShareJoints;
            AutoDownloadLabel.Text = Strings.AutoDownloadSharedJoints;
            EnableJointSharingToggle.IsChecked = settings.EnableJointSharing;
            SharePathTextbox.IsEnabled = settings.EnableJointSharing;
            BrowsePathButton.IsEnabled = settings.EnableJointSharing;
            AlwaysShareToggle.IsEnabled = settings.EnableJointSharing;
            AutoDownloadToggle.IsEnabled = settings.EnableJointSharing;
            SharePathTextbox.Text = settings.RemoteConnectionsFolder?.FullName ?? "";
            AlwaysShareToggle.IsChecked = settings.AlwaysShareNewJoints;
            AutoDownloadToggle.IsChecked = settings.AutoDownloadSharedJoints;
        }

        public override InvalidSettingMessage? CheckSettings()
        {
            // Maps a database status to a localized error text; any status not listed maps to
            // null, which the caller treats as success.
            string? createErrorMessage (RemoteJointDbStatus status)
            {
                switch (status)
                {
                    case RemoteJointDbStatus.FileDoesNotExist:
                        return Strings.RemoteJointDbUnreachable;

                    case RemoteJointDbStatus.Broken:
                        return Strings.RemoteJointDbBroken;

                    case RemoteJointDbStatus.InitIoError:
                        return Strings.RemoteJointDbInitIoError;

                    case RemoteJointDbStatus.FutureVersion:
                        return Strings.RemoteJointDbFutureVersion;

                    case RemoteJointDbStatus.InitWriteAccessDenied:
                        return Strings.RemoteJointDbInitWriteAccessDenied;

                    case RemoteJointDbStatus.ExclusiveAccessRequired:
                        return Strings.RemoteJointDbLocked;

                    default:
                        return null;
                }
            }

            if (EnableJointSharingToggle.IsChecked!.Value)
            {
                string message;
                RemoteJointDb? db;
                try
                {
                    // Rejects text that cannot become a full path before any database access.
                    System.IO.Path.GetFullPath(SharePathTextbox.Text);
                }
                catch (Exception ex)
                {
                    return new InvalidSettingMessage(Id, ex.Message);
                }

                db = null;
                try
                {
                    // The connection is used only to read the status and is disposed right away.
                    var status = RemoteJointDb.Connect(SharePathTextbox.Text, true, out db);
                    db?.Dispose();
                    // An uninitialized database is created only after the user agrees, passing the
                    // install folder path to Init.
                    if (status == RemoteJointDbStatus.NotInitialized)
                    {
                        var q = MessageBox.Show(
                            Window,
                            Strings.RemoteJointDbAskInit, Strings.AluFrameAssistant,
                            MessageBoxButton.YesNo, MessageBoxImage.Question);
                        // Declining leaves the page invalid with an initialization-required
                        // message; accepting runs Init and maps its result like any other status,
                        // so a successful Init yields null.
                        if (q != MessageBoxResult.Yes)
                            message = Strings.RemoteJointDbInitRequired;
                        else
                            message = createErrorMessage(RemoteJointDb.Init(
                                SharePathTextbox.Text, InstallFolder.FullName))!;
                    }
                    else
                        message = createErrorMessage(status)!;
                }
                catch (Exception ex)
                {
                    // Exceptions from connecting or initializing become the error text instead of
                    // leaving the validation.
                    message = ex.Message;
                }
                finally
                {
                    db?.Dispose();
                }

                // A null message means the database is usable, so validation passes.
                if (message != null)
                    return new InvalidSettingMessage(Id, message);
            }

            return null;
        }

        public override void SaveSettings()
        {
            Settings.EnableJointSharing = EnableJointSharingToggle.IsChecked!.Value;
            if (Settings.EnableJointSharing)
            {
                // Expanded with the same GetFullPath call that CheckSettings uses to reject
                // unparsable text.
                Settings.RemoteConnectionsFolder = new System.IO.DirectoryInfo(System.IO.Path.GetFullPath(SharePathTextbox.Text));
                Settings.AlwaysShareNewJoints = AlwaysShareToggle.IsChecked!.Value;
                Settings.AutoDownloadSharedJoints = AutoDownloadToggle.IsChecked!.Value;
            }
        }

        private void BrowsePathButton_Click(object sender, RoutedEventArgs e)
        {
            // Starts at the current text, so an existing share path opens preselected.
            var fd = new System.Windows.Forms.FolderBrowserDialog
            {
                RootFolder = Environment.SpecialFolder.Desktop,
                SelectedPath = SharePathTextbox.Text
            };

            if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SharePathTextbox.Text = fd.SelectedPath;
                RaiseSettingChanged();
            }
        }

        private void EnableJointSharingToggle_Click(object sender, RoutedEventArgs e)
        {
            // Each click reapplies the toggle's current state to the dependent controls.
            var isEnabled = EnableJointSharingToggle.IsChecked!.Value;
            SharePathTextbox.IsEnabled = isEnabled;
            BrowsePathButton.IsEnabled = isEnabled;
            AlwaysShareToggle.IsEnabled = isEnabled;
            AutoDownloadToggle.IsEnabled = isEnabled;
            RaiseSettingChanged();
        }

        private void SharePathTextbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            RaiseSettingChanged();
        }

        private void AlwaysShareToggle_Click(object sender, RoutedEventArgs e)
        {
            RaiseSettingChanged();
        }

        private void AutoDownloadToggle_Click(object sender, RoutedEventArgs e)
        {
            RaiseSettingChanged();
        }
    }
}
