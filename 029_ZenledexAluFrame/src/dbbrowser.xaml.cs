/*
 * Provides a WPF window for browsing the add-in's joint database. It has two tabs: one lists
 * connections with their shared or local state, the other lists part files with their connections.
 * Deleting and sharing go through the add-in and, for shared items, through a writable remote
 * joint database. The constructor localizes the labels, sets the icon and native owner, and defers
 * loading to the Loaded event. The selection handlers then fill the detail lists and enable
 * buttons. Each delete handler removes the item remotely first, records the returned history
 * changes locally, and only then deletes locally and reloads. Every handler passes exceptions to
 * the add-in's error handler rather than letting them escape.
 */
using Zenledex.Errors;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace Zenledex.AluFrame
{
    public partial class DbBrowser : Window
    {
        private readonly Addin Addin;
        /// <summary>
        /// This is read once from the settings at construction. It decides whether history is
        /// consulted, whether the remote buttons are enabled, and whether parts count as shared.
        /// </summary>
        private readonly bool RemoteEnabled;
        /// <summary>
        /// This starts true and is cleared only in InitLoad. Until then, all three SelectionChanged
        /// handlers return without doing anything.
        /// </summary>
        private bool BlockEvents = true;

        public DbBrowser(Addin addin, FileInfo iconFile, nint? ownerHandle = null)
        {
            Addin = addin;
            RemoteEnabled = addin.Settings.EnableJointSharing;
            InitializeComponent();
            // With sharing disabled, the joint database's remote UID is cleared and this
            // constructor does not enable the sync and share buttons.
            if (RemoteEnabled)
            {
                SyncRemoteButton.IsEnabled = true;
                ShareJointsButton.IsEnabled = true;
            }
            else
            {
                addin.JointDb.SetRemoteUid(null);
            }
            Title = Strings.DbBrowserTitle;
            ConnectionsTab.Header = Strings.Connections;
            ConnectionTypeLabel.Text = Strings.TypeColon;
            ConnectionTypeAll.Content = Strings.All;
            ConnectionTypeT.Content = Strings.Joints;
            ConnectionTypeFoot.Content = Strings.EndCaps;
            ConnectionPartsLabel.Text = Strings.PartsColon;
            JointNameHeader.Header = Strings.Name;
            JointStatusHeader.Header = Strings.Status;
            SyncRemoteButton.Content = Strings.RemoteSync;
            ShareJointsButton.Content = Strings.RemoteShareAll;
            ShareConnectionButton.Content = Strings.Share;
            DeleteConnectionButton.Content = Strings.Delete;
            PartsTab.Header = Strings.Parts;
            PartConnectionsLabel.Text = Strings.ConnectionsColon;
            DeletePartButton.Content = Strings.Delete;
            // The icon is set only when the file exists; otherwise the window keeps its default
            // icon.
            if (iconFile != null && iconFile.Exists)
            {
                var icon = new BitmapImage();
                icon.BeginInit();
                icon.UriSource = new System.Uri(iconFile.FullName, System.UriKind.Absolute);
                icon.EndInit();
                Icon = icon;
            }
            // Assigning the native handle as Owner ties this WPF window to that host window. The
            // helper object is not kept after the assignment.
            if (ownerHandle.HasValue)
            {
                var helper = new WindowInteropHelper(this)
                {
                    Owner = ownerHandle.Value,
                };
            }
            Loaded += InitLoad;
        }

        /// <summary>
        /// A row in the connection list. State holds the localized Shared or Local text, and the
        /// share and delete logic later compares against these exact strings.
        /// </summary>
        public struct JointEntry
        {
            public string Name { get; set; }
            public string State { get; set; }
        }

        /// <summary>
        /// Matching is done on the combobox item's element Name. Any item other than the two joint
        /// types, such as the "all" entry, yields null, and that null is passed through unchanged
        /// as the filter.
        /// </summary>
        private Zenledex.Alu.JointType? GetTypeFilter(ComboBoxItem selectedElement)
        {
            return selectedElement.Name switch
            {
                "ConnectionTypeT" => Zenledex.Alu.JointType.T,
                "ConnectionTypeFoot" => Zenledex.Alu.JointType.Foot,
                _ => null,
            };
        }

        private void LoadJoints(Zenledex.Alu.JointType? type)
        {
            // When sharing is off, an empty history is used, so every joint is listed as Local. A
            // joint is Shared when its UID is a key in the history.
            var history = RemoteEnabled ? Addin.JointDb.GetHistory() : [];
            ConnectionList.Items.Clear();
            foreach (var j in Addin.JointDb.ZGetJointsOfType(type))
            {
                _ = ConnectionList.Items.Add(
                    new JointEntry { Name = j.Name, State = history.ContainsKey(j.Uid) ? Strings.Shared : Strings.Local }
                );
            }
            // Selecting the first row raises ConnectionList_SelectionChanged (once events are
            // unblocked), which fills that row's part list and buttons.
            if (ConnectionList.Items.Count > 0)
            {
                ConnectionList.SelectedIndex = 0;
            }
        }

        private void LoadData()
        {
            LoadJoints(GetTypeFilter((ComboBoxItem)ConnectionTypeBox.SelectedItem));
            PartList.ItemsSource = Addin.JointDb.ZGetPartFileNames();
            if (PartList.Items.Count > 0)
            {
                PartList.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Events are unblocked before LoadData so that the initial selections fill the detail
        /// lists. The handler unsubscribes only after a successful load, so it stays attached if
        /// LoadData throws.
        /// </summary>
        private void InitLoad(object sender, RoutedEventArgs e)
        {
            try
            {
                BlockEvents = false;
                LoadData();
                Loaded -= InitLoad;
            }
            catch (System.Exception ex)
            {
                Addin.ErrorHandler.Handle(ex);
            }
        }

        private void ConnectionList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (BlockEvents)
            {
                return;
            }
            try
            {
                // No added items means the selection was cleared, for example when LoadJoints
                // empties the list. The detail list and both buttons are then reset.
                if (e.AddedItems.Count == 0)
                {
                    ConnectionPartList.ItemsSource = null;
                    ShareConnectionButton.IsEnabled = false;
                    DeleteConnectionButton.IsEnabled = false;
                }
                else
                {
                    var selected = (JointEntry)e.AddedItems[0]!;
                    ConnectionPartList.ItemsSource = Addin.JointDb.ZGetPartFileNamesForJointName(selected.Name);
                    // Sharing is offered only for Local joints while sharing is enabled, so an
                    // already shared joint cannot be shared twice.
                    ShareConnectionButton.IsEnabled = RemoteEnabled && selected.State == Strings.Local;
                    DeleteConnectionButton.IsEnabled = true;
                }
            }
            catch (System.Exception ex)
            {
                Addin.ErrorHandler.Handle(ex);
            }
        }

        private void PartList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (BlockEvents)
            {
                return;
            }
            try
            {
                if (e.AddedItems.Count == 0)
                {
                    PartConnectionList.ItemsSource = null;
                    DeletePartButton.IsEnabled = false;
                }
                else
                {
                    var fileName = (string)e.AddedItems[0]!;
                    PartConnectionList.ItemsSource = Addin.JointDb.ZGetJointNamesForPartFileName(fileName);
                    DeletePartButton.IsEnabled = true;
                }
            }
            catch (System.Exception ex)
            {
                Addin.ErrorHandler.Handle(ex);
            }
        }

        private void ConnectionTypeBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (BlockEvents)
            {
                return;
            }
            try
            {
                LoadJoints(GetTypeFilter((ComboBoxItem)e.AddedItems[0]!));
            }
            catch (System.Exception ex)
            {
                Addin.ErrorHandler.Handle(ex);
            }
        }

        private MessageBoxResult ShowMessage(string text, MessageBoxImage icon, MessageBoxButton buttons, Window? parent = null)
        {
            return MessageBox.Show(parent ?? this, text, Strings.AluFrameAssistant, buttons, icon);
        }

        /// <summary>
        /// Returns true when an error message was shown, which tells callers to abort. Success maps
        /// to null and gives false. Any status not listed, such as Uninitialized, shows the generic
        /// text with the status name appended.
        /// </summary>
        private bool HandleRemoteErrorStatus(Zenledex.Alu.RemoteJointDbStatus status)
        {
            string? error = status switch
            {
                Zenledex.Alu.RemoteJointDbStatus.Success => null,
                Zenledex.Alu.RemoteJointDbStatus.Unreachable => Strings.RemoteJointDbUnreachable,
                Zenledex.Alu.RemoteJointDbStatus.NoWriteAccess => Strings.RemoteJointDbShareWriteAccessDenied,
                Zenledex.Alu.RemoteJointDbStatus.Locked => Strings.RemoteJointDbLocked,
                Zenledex.Alu.RemoteJointDbStatus.FutureVersion => Strings.RemoteJointDbFutureVersion,
                Zenledex.Alu.RemoteJointDbStatus.Broken => Strings.RemoteJointDbBroken,
                Zenledex.Alu.RemoteJointDbStatus.IoError => Strings.RemoteJointDbIoError,
                _ => $"{Strings.RemoteJointDbUnknownError} ({status})",
            };
            if (error == null)
            {
                return false;
            }
            _ = ShowMessage(error, MessageBoxImage.Error, MessageBoxButton.OK);
            return true;
        }

        /// <summary>
        /// Returns an open connection, which the caller must dispose, or null after a message has
        /// been shown. An uninitialized remote database is initialized only if the user answers
        /// Yes.
        /// </summary>
        private Zenledex.Alu.Sqlite.RemoteJointDb? GetRemoteConnection(bool readOnly)
        {
            var status = Zenledex.Alu.Sqlite.RemoteJointDb.Connect(Addin.Settings.RemoteConnectionsFolder!.FullName, readOnly, out var con);
            if (status == Zenledex.Alu.RemoteJointDbStatus.Uninitialized)
            {
                if (ShowMessage(Strings.RemoteJointDbAskInit, MessageBoxImage.Question, MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                {
                    _ = ShowMessage(Strings.RemoteJointDbInitRequired, MessageBoxImage.Warning, MessageBoxButton.OK);
                    return null;
                }
                var initStatus = Zenledex.Alu.Sqlite.RemoteJointDb.Init(Addin.Settings.RemoteConnectionsFolder!.FullName, Addin.InstallFolder!.FullName);
                // Any init status not listed here, including Success, is treated as success and
                // leads to a second Connect. That second result is then checked by
                // HandleRemoteErrorStatus below.
                string? error = initStatus switch
                {
                    Zenledex.Alu.RemoteJointDbStatus.Unreachable => Strings.RemoteJointDbUnreachable,
                    Zenledex.Alu.RemoteJointDbStatus.Broken => Strings.RemoteJointDbBroken,
                    Zenledex.Alu.RemoteJointDbStatus.IoError => Strings.RemoteJointDbInitIoError,
                    Zenledex.Alu.RemoteJointDbStatus.FutureVersion => Strings.RemoteJointDbFutureVersion,
                    Zenledex.Alu.RemoteJointDbStatus.NoWriteAccess => Strings.RemoteJointDbInitWriteAccessDenied,
                    Zenledex.Alu.RemoteJointDbStatus.Locked => Strings.RemoteJointDbLocked,
                    _ => null,
                };
                if (error != null)
                {
                    _ = ShowMessage(error, MessageBoxImage.Error, MessageBoxButton.OK);
                    return null;
                }
                // Now try connecting again.
                status = Zenledex.Alu.Sqlite.RemoteJointDb.Connect(Addin.Settings.RemoteConnectionsFolder!.FullName, readOnly, out con);
            }
            if (HandleRemoteErrorStatus(status))
            {
                return null;
            }
            return con;
        }

        private void SyncRemoteButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The lists are reloaded only when the add-in reports that the sync succeeded.
                if (Addin.SyncRemote(this))
                {
                    LoadData();
                }
            }
            catch (System.Exception ex)
            {
                Addin.ErrorHandler.Handle(ex);
            }
        }

        private void ShareJointsButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only Local entries in the currently filtered list are collected, so joints
                // hidden by the type filter are not shared. The list is reloaded afterwards to
                // refresh the states.
                var jointNames = ConnectionList.Items.Cast<JointEntry>().Where(f => f.State == Strings.Local).Select(h => h.Name).ToList();
                Addin.ShareJoints(this, jointNames);
                LoadJoints(GetTypeFilter((ComboBoxItem)ConnectionTypeBox.SelectedItem));
            }
            catch (System.Exception ex)
            {
                Addin.ErrorHandler.Handle(ex);
            }
        }

        private void ShareConnectionButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var selected = (JointEntry)ConnectionList.SelectedItem;
                Addin.ShareJoints(this, [selected.Name]);
                LoadJoints(GetTypeFilter((ComboBoxItem)ConnectionTypeBox.SelectedItem));
            }
            catch (System.Exception ex)
            {
                Addin.ErrorHandler.Handle(ex);
            }
        }

        private void DeleteConnectionButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var selected = (JointEntry)ConnectionList.SelectedItem;
                Zenledex.Alu.Sqlite.RemoteJointDb? con = null;
                // Only a Shared joint needs the remote database. A null connection means an error
                // was already shown, so the delete is dropped.
                if (selected.State == Strings.Shared)
                {
                    con = GetRemoteConnection(false);
                    if (con == null)
                    {
                        return;
                    }
                }
                try
                {
                    // If the name has no UID, reading Value throws and the outer catch reports the
                    // error.
                    var uid = Addin.JointDb.JointUidFromName(selected.Name)!.Value;
                    if (con != null)
                    {
                        // The remote delete runs first. If it fails, nothing is deleted locally,
                        // and the finally block still disposes the connection. On success, the
                        // changes it returns are written into the local history before the local
                        // delete.
                        if (HandleRemoteErrorStatus(con.DeleteJoint(uid, out var changes)))
                        {
                            return;
                        }
                        Addin.JointDb.AddHistoryEntries(changes);
                    }
                    Addin.JointDb.DeleteJointByName(selected.Name!);
                    LoadJoints(GetTypeFilter((ComboBoxItem)ConnectionTypeBox.SelectedItem));
                }
                finally
                {
                    con?.Dispose();
                }
            }
            catch (System.Exception ex)
            {
                Addin.ErrorHandler.Handle(ex);
            }
        }

        private void DeletePartButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var selected = (string)PartList.SelectedItem;
                var partUid = Addin.JointDb.GetPartUid(selected);
                Zenledex.Alu.Sqlite.RemoteJointDb? con = null;
                // A part counts as shared when sharing is enabled and its UID appears in the local
                // history; a file name with no UID throws.
                if (RemoteEnabled && Addin.JointDb.GetHistory().ContainsKey(partUid!.Value))
                {
                    con = GetRemoteConnection(false);
                    if (con == null)
                    {
                        return;
                    }
                }
                try
                {
                    // Confirmation is asked only when joints still use this part. Cancelling
                    // returns after the remote connection has been opened; the finally block
                    // closes it.
                    if (Addin.JointDb.JointNamesByPart(partUid!.Value).Count > 0)
                    {
                        if (ShowMessage(Strings.DeleteAllConnectionsMessage, MessageBoxImage.Warning, MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                        {
                            return;
                        }
                    }
                    if (con != null)
                    {
                        if (HandleRemoteErrorStatus(con.DeletePart(partUid!.Value, out var changes)))
                        {
                            return;
                        }
                        Addin.JointDb.AddHistoryEntries(changes);
                    }
                    // Both lists are reloaded, not just the part list, because deleting a part can
                    // also remove its connections.
                    Addin.JointDb.DeletePartByFileName(selected, true);
                    LoadData();
                }
                finally
                {
                    con?.Dispose();
                }
            }
            catch (System.Exception ex)
            {
                Addin.ErrorHandler.Handle(ex);
            }
        }
    }
}
