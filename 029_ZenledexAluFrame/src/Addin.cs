/*
 * Hosts a SolidWorks add-in and synchronises its joint data with a shared remote database.
 * ConnectToSW builds state in two guarded phases: first the cache folder and error handlers, then
 * settings, culture, registry-derived folders, license, the beam, section and joint databases,
 * callbacks, toolbar and task pane. Any failure calls Destroy and returns false. The later
 * joint-sharing methods read Settings, DataFolder, InstallFolder, JointDb and ErrorHandler, so
 * they depend on a successful connect. ShareJoints and SyncRemote run their work inside WaitDialog
 * lambdas and report results afterwards, while SyncRemoteSilent and GetRemoteForSharing do the
 * same history replay without WPF dialogs.
 */
using Zenledex.Alu;
using Zenledex.Alu.Sqlite;
using Zenledex.Core.Exceptions;
using Zenledex.Errors;
using Zenledex.Errors.Guis;
using Zenledex.Errors.Logs;
using Zenledex.Errors.Reports;
using Zenledex.SectionSqlite;
using Microsoft.Win32;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using SolidWorks.Interop.swpublished;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
using System.Windows;

namespace Zenledex.AluFrame
{

    /// <summary>
    /// COM exposes the class under this fixed GUID, which COM uses as the class ID when SolidWorks
    /// creates the add-in, so existing registrations depend on it. ISwAddin supplies connect and
    /// disconnect, and ISwPEManager supplies partner identification.
    /// </summary>
    [ComVisible(true)]
    [Guid("5ee8d6bf-c1f5-4a77-9368-a5e8bcb37a3c")]
    public class Addin : ISwAddin, ISwPEManager
    {
        /// <summary>
        /// Per-machine folder under CommonApplicationData, created on connect; it holds the error
        /// logs, settings.cfg and sections.sqlite, and it is handed to the database constructors.
        /// </summary>
        internal DirectoryInfo CacheFolder { get; private set; }

        /// <summary>
        /// Wrapper around the host instance, created first in the second guarded block of
        /// ConnectToSW; its window handle parents error dialogs and message boxes.
        /// </summary>
        internal Core.Sw.SwInstance SldWorks { get; private set; }

        private Core.Sw.TaskPaneView TaskPane;

        /// <summary>
        /// The "Data" subfolder of InstallFolder, holding ThirdParty.txt and the error bitmap; it
        /// is also passed to toolbar, task pane and WaitDialog construction. Its existence is not
        /// checked.
        /// </summary>
        internal DirectoryInfo DataFolder { get; private set; }

        internal IBeamDb BeamDb { get; private set; }

        internal AluSource AluDatabase { get; private set; }

        /// <summary>
        /// Built from the cache copy path of sections.sqlite; JointDb takes this instance in its
        /// constructor, so it must exist first.
        /// </summary>
        internal Sections.IDatabase SectionDb { get; private set; }

        internal JointDb JointDb { get; private set; }

        internal License License { get; private set; }

        /// <summary>
        /// Loaded from settings.cfg during connect and written back through SettingsFile on
        /// disconnect; it also supplies RemoteConnectionsFolder and EnableJointSharing for the
        /// remote methods.
        /// </summary>
        internal Alu.Settings Settings { get; private set; }

        internal Alu.AddinInfo AddinInfo { get; private set; }

        private Types.Settings.SettingsFile SettingsFile;

        /// <summary>
        /// Only the path is stored; nothing here checks that the bitmap exists.
        /// </summary>
        internal FileInfo ErrorBitmapFile { get; private set; }

        /// <summary>
        /// Logs to the cache folder and shows a dialog owned by the SolidWorks window; it is
        /// assigned only after SldWorks exists, and it is the handler used by every later failure
        /// path.
        /// </summary>
        internal CombinedErrorHandler ErrorHandler;

		internal DirectoryInfo InstallFolder { get; private set; }

        /// <summary>
        /// Tears down in the order task pane, host wrapper, license. If any of these throws, the
        /// error is reported and false is returned with all references still set; otherwise every
        /// reference is cleared and true is returned. The three catch blocks behave identically.
        /// </summary>
        private bool Destroy()
        {
            try
            {
                // Null-conditional calls let Destroy run after a partial ConnectToSW where later
                // objects were never created.
                TaskPane?.Delete();
                SldWorks?.ForceDestroy();
                License?.Stop();
            }
            catch (CadCallException ex)
            {
                ErrorHandler.Handle(ex);
                return false;
            }
            catch (CadInteropException ex)
            {
                ErrorHandler.Handle(ex);
                return false;
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(ex);
                return false;
            }

            // Reached only when all three teardown calls succeeded.
            ErrorBitmapFile = null;
            AddinInfo = null;
            TaskPane = null;
            SldWorks = null;
            SectionDb = null;
            BeamDb = null;
            AluDatabase = null;
            License = null;
            DataFolder = null;
            ErrorHandler = null;
            CacheFolder = null;
            JointDb = null;
            InstallFolder = null;
            return true;
        }

        /// <summary>
        /// SolidWorks passes its class factory here; the add-in sets its partner key through
        /// SetPartnerKey and ignores the returned out value.
        /// </summary>
        void ISwPEManager.IdentifyToSW(object rawClassFactory)
        {
            object ReturnValue;
            (rawClassFactory as SwPEClassFactory).SetPartnerKey(
                "YOUR_SOLIDWORKS_PARTNER_KEY", out ReturnValue);
        }

        /// <summary>
        /// Returns false to tell SolidWorks the load failed. The first try block only needs the
        /// cache folder and handlers; anything that fails before SldWorks exists goes to
        /// FallbackErrorLog, since no file or dialog handler may exist yet. The second block
        /// reports failures through ErrorHandler, which is always set by then because the first
        /// block returns early otherwise.
        /// </summary>
        bool ISwAddin.ConnectToSW(object thisSW, int cookie)
        {
            var assemblyVersion = Assembly.GetExecutingAssembly().GetName().Version;
            string version = string.Format("{0}.{1}.{2}",
                assemblyVersion.Major.ToString(CultureInfo.InvariantCulture),
                assemblyVersion.Minor.ToString(CultureInfo.InvariantCulture),
                assemblyVersion.Build.ToString(CultureInfo.InvariantCulture));
            try
            {
                var cacheFolder = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    "Zenledex", "AluFrame Assistant");
                // CreateDirectory also creates missing parent folders and returns the existing
                // folder without error.
                CacheFolder = Directory.CreateDirectory(cacheFolder);
                // One file logger instance is shared by both combined handlers and the report
                // factory, so all failures land in the same "errors" log.
                IHandleException fileLogger = new FileErrorLog(CacheFolder, "errors");
                IErrorReportFactory reportFactory = new OutlookErrorReportFactory(
                    "support@zenledex.example",
                    String.Format("AluFrame Assistant ({0})", version), fileLogger);
                // This first handler's dialog has no owner window because the host wrapper does
                // not exist yet; it serves only failures while constructing SldWorks.
                IHandleException combinedHandler0 = new CombinedErrorHandler(
                    new IHandleException[] { fileLogger, new ErrorDialogHandler(reportFactory) });
                try
                {
                    SldWorks = new Core.Sw.SwInstance(thisSW, combinedHandler0, cookie);
                    // Rebuilt with the SolidWorks window handle so error dialogs are parented to
                    // the host, then installed as the wrapper's own exception handler.
                    ErrorHandler = new CombinedErrorHandler(
                        new IHandleException[] { fileLogger, new ErrorDialogHandler(reportFactory, SldWorks.GetWindowHandle()) });
                    SldWorks.ExceptionHandler = ErrorHandler;
                }
                catch (Exception ex)
                {
                    // Failures inside SwInstance construction are handled here with the
                    // dialog-capable handler; the outer catch below only sees failures from
                    // creating the folder, logger or handlers.
                    combinedHandler0.Handle(ex);
                    Destroy();
                    return false;
                }
            }
            catch (Exception ex)
            {
                var fallbackHandler = new FallbackErrorLog();
                fallbackHandler.Handle(ex);
                Destroy();
                return false;
            }

            try
            {
                var settingsFile = Path.Combine(CacheFolder.FullName, "settings.cfg");
                SettingsFile = new Types.Settings.SettingsFile(new FileInfo(settingsFile));
                var settingsFactory = new AluSettingsFactory(SettingsFile.Load());
                Settings = settingsFactory.GetAluSettings();

                CultureInfo culture;
                // Explicit language wins: German maps to de-DE, every other Language value to
                // en-US. Without UseLanguage the host's culture is used.
                if (Settings.UseLanguage)
                {
                    if (Settings.Language == Language.German) culture = new CultureInfo("de-DE");
                    else culture = new CultureInfo("en-US");
                }
                else culture = SldWorks.GetCulture();

                // Setting both the current thread's cultures and the defaults for new threads
                // makes localized Strings and number formatting consistent on threads started
                // later.
                CultureInfo.CurrentCulture = culture;
                CultureInfo.CurrentUICulture = culture;
                CultureInfo.DefaultThreadCurrentCulture = culture;
                CultureInfo.DefaultThreadCurrentUICulture = culture;

                // The registry lookup is keyed by the SolidWorks year version and the add-in
                // version; an incomplete result throws, and the catch below reports it and
                // destroys everything.
                var registryInfo = new RegistryInfo(SldWorks.GetYearVersion(), version);
                registryInfo.Retrieve();
                if (!registryInfo.Complete)
                    throw new Exception("AluFrame Assistant was not installed correctly.");

                InstallFolder = registryInfo.GetInstallFolder();
                DataFolder = new DirectoryInfo(Path.Combine(InstallFolder.FullName, "Data"));

                // License server host and port come from the registry, and license problems get
                // their own "license-errors" log in the cache folder.
                var info = new Zenledex.License.Client.ServerInfo(
                    registryInfo.GetLicenseServer(),
                    registryInfo.GetLicensePort());
                var licErrLog = new FileErrorLog(CacheFolder, "license-errors");
                License = new License(info, licErrLog, SldWorks);

                // Each database receives both the cache and install folders.
                AluDatabase = new AluSource(CacheFolder.FullName, InstallFolder.FullName);
                var beamDbInfo = new BeamDatabaseInfo(CacheFolder, InstallFolder);
                BeamDb = new BeamDb(beamDbInfo);

                var sectionFile = Path.Combine(CacheFolder.FullName, "sections.sqlite");
                SectionDb = new SectionSource(sectionFile, InstallFolder.FullName);

                var connectionDbInfo = new ConnectionDatabaseInfo(CacheFolder, InstallFolder);
                JointDb = new JointDb(connectionDbInfo, SectionDb);

                // Both objects receive this add-in and so can reach its properties; the callback
                // target is registered before the toolbar and task pane are created.
                var pmpList = new PmpList(this);
                var callbackTarget = new CallbackTarget(this, pmpList, ErrorHandler);
                SldWorks.SetAddinCallbackTarget(callbackTarget);

                // Toolbar content depends on the registry's beam-parsing flag.
                SldWorks.AddToolbar1(AluToolbar.Create(registryInfo.GetEnableBeamParsing(), DataFolder.FullName));

                var paneFactory = new AluTaskPane(DataFolder, BeamDb, SldWorks, Settings);
                TaskPane = paneFactory.Get();

                // ReadAllText throws if ThirdParty.txt is missing, which fails the whole connect
                // through the catch below.
                var thirdPartyFile = Path.Combine(DataFolder.FullName, "ThirdParty.txt");
                AddinInfo = new Alu.AddinInfo
                {
                    Name = "AluFrame Assistant",
                    VersionName = string.Empty,
                    VersionNo = version,
                    Copyright = "Copyright © Zenledex GmbH 2022",
                    ThirdPartyText = File.ReadAllText(thirdPartyFile)
                };

                var errorBitmapFile = Path.Combine(DataFolder.FullName, "Cross_red_18px.bmp");
                ErrorBitmapFile = new FileInfo(errorBitmapFile);
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(ex);
                Destroy();
                return false;
            }

            return true;
        }

        /// <summary>
        /// The settings are saved first; a save failure is reported but does not stop teardown, and
        /// the result reflects Destroy alone.
        /// </summary>
        bool ISwAddin.DisconnectFromSW()
        {
            try
            {
                SettingsFile.Save(Settings);
            }
            catch (Exception ex)
            {
                ErrorHandler.Handle(ex);
            }
            return Destroy();
        }

        /// <summary>
        /// Adapts the host wrapper to a WinForms owner; Handle asks the wrapper each time it is
        /// read instead of caching the value.
        /// </summary>
        private class MessageBoxOwner : System.Windows.Forms.IWin32Window
        {
            private readonly Core.Sw.SwInstance SldWorks;

            public IntPtr Handle => SldWorks.GetWindowHandle();

            internal MessageBoxOwner(Core.Sw.SwInstance sldWorks)
            {
                SldWorks = sldWorks;
            }
        }

        /// <summary>
        /// Shows a WinForms message box parented to the SolidWorks window under the add-in caption.
        /// GetRemoteForSharing uses it because it has no WPF window to own a dialog.
        /// </summary>
        public System.Windows.Forms.DialogResult ShowMessage(string text, 
            System.Windows.Forms.MessageBoxIcon icon, System.Windows.Forms.MessageBoxButtons buttons)
        {
            var owner = new MessageBoxOwner(SldWorks);
            return System.Windows.Forms.MessageBox.Show(owner, text, Strings.AluFrameAssistant, 
                buttons, icon);
        }

		/// <summary>
		/// Maps a status to a localized message. Ok maps to null, which callers treat as no error.
		/// Any unlisted value, such as Reinit or Conflict, gives the unknown-error text followed by
		/// the enum name, for example "… (Conflict)".
		/// </summary>
		private static string RemoteErrorMessage(RemoteJointDbStatus status)
		{
			switch (status)
			{
				case RemoteJointDbStatus.Ok:
                    return null;
				case RemoteJointDbStatus.Unreachable:
                    return Strings.RemoteJointDbUnreachable;
				case RemoteJointDbStatus.WriteAccessDenied:
                    return Strings.RemoteJointDbShareWriteAccessDenied;
				case RemoteJointDbStatus.Locked:
                    return Strings.RemoteJointDbLocked;
				case RemoteJointDbStatus.FutureVersion:
                    return Strings.RemoteJointDbFutureVersion;
				case RemoteJointDbStatus.Broken:
                    return Strings.RemoteJointDbBroken;
                case RemoteJointDbStatus.IoError:
                    return Strings.RemoteJointDbIoError;
                default:
                    return $"{Strings.RemoteJointDbUnknownError} ({status.ToString()})";
			}
		}

		/// <summary>
		/// Runs in three stages: connect in one WaitDialog, ask to initialize on Reinit, then
		/// upload in a second WaitDialog. Each WaitDialog exposes the lambda's return value as
		/// Result and a thrown exception as Error. The main lambda returns null on success or a
		/// message string on failure.
		/// </summary>
		internal void ShareJoints(Window dialogOwner, List<string> jointNames)
        {
            // These lists and remoteDb are captured by the lambdas, filled while the dialogs run
            // and read after ShowDialog returns.
            var historyEntries = new List<(Guid Joint, string Operation)>();
            var jointConflicts = new List<string>();
            var partConflicts = new List<string>();

            RemoteJointDb remoteDb = null;
            bool init = false;

            // Sharing connects with false as the second argument, whereas both sync paths pass
            // true.
            var connectTask = new WaitDialog(Strings.RemoteJointDbShareInProgress, 
                DataFolder.FullName, () =>
                {
                    return RemoteJointDb.Connect(
                        Settings.RemoteConnectionsFolder.FullName, false, out remoteDb);
                });
            connectTask.Owner = dialogOwner;
            connectTask.ShowDialog();
            if (connectTask.Error != null)
            {
                ErrorHandler.Handle(connectTask.Error);
                return;
            }

            // The connect lambda's status comes back boxed in Result.
            var connectionStatus = (RemoteJointDbStatus)connectTask.Result;
			// Reinit needs the user's consent to initialize the remote database; a refusal
			// explains that initialization is required and aborts.
			if (connectionStatus == RemoteJointDbStatus.Reinit)
			{
				if (MessageBox.Show(dialogOwner, Strings.RemoteJointDbAskInit, Strings.AluFrameAssistant,
					MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
				{
					MessageBox.Show(dialogOwner, Strings.RemoteJointDbInitRequired, Strings.AluFrameAssistant,
						MessageBoxButton.OK, MessageBoxImage.Exclamation);
					return;
				}
				init = true;
			}
			else if (connectionStatus != RemoteJointDbStatus.Ok)
			{
				MessageBox.Show(dialogOwner, RemoteErrorMessage(connectionStatus), Strings.AluFrameAssistant,
					MessageBoxButton.OK, MessageBoxImage.Exclamation);
				return;
			}

            var mainTask = new WaitDialog(Strings.RemoteJointDbShareInProgress,
                DataFolder.FullName, () =>
                {
                    // Only an Ok result from Init continues, and a fresh Connect then replaces
                    // remoteDb; every other Init status ends the task with its message.
                    if (init)
                    {
						var status = RemoteJointDb.Init(Settings.RemoteConnectionsFolder.FullName,
							InstallFolder.FullName);
						switch (status)
						{
							case RemoteJointDbStatus.Ok:
                                {
                                    var newStatus = RemoteJointDb.Connect(
                                        Settings.RemoteConnectionsFolder.FullName, false, out remoteDb);
                                    if (newStatus != RemoteJointDbStatus.Ok)
                                        return RemoteErrorMessage(newStatus);
                                    break;
                                }

							case RemoteJointDbStatus.Unreachable:
								return Strings.RemoteJointDbUnreachable;
							case RemoteJointDbStatus.Broken:
								return Strings.RemoteJointDbBroken;
							case RemoteJointDbStatus.IoError:
								return Strings.RemoteJointDbInitIoError;
							case RemoteJointDbStatus.FutureVersion:
								return Strings.RemoteJointDbFutureVersion;
							case RemoteJointDbStatus.WriteAccessDenied:
								return Strings.RemoteJointDbInitWriteAccessDenied;
							case RemoteJointDbStatus.Locked:
								return Strings.RemoteJointDbLocked;
							default:
								return $"{Strings.RemoteJointDbUnknownError} ({status.ToString()})";
						}
					}

                    // The finally block disposes remoteDb on every exit, including early error
                    // returns that skip CommitTransaction.
                    try
                    {
                        var status = remoteDb.BeginTransaction();
                        if (status != RemoteJointDbStatus.Ok)
                            return RemoteErrorMessage(status);

                        // A Conflict records the joint and its part conflicts and skips that
                        // joint's extra data and history, but the loop continues. Any other non-Ok
                        // status aborts the whole share.
                        foreach (var name in jointNames)
                        {
                            var joint = JointDb.ZGetJointByName(name);
                            status = remoteDb.AddJoint(joint, out var jointHistoryEntries, 
                                out var localPartConflicts);
                            if (status == RemoteJointDbStatus.Conflict)
                            {
                                jointConflicts.Add(joint.Name);
                                partConflicts.AddRange(localPartConflicts);
                                continue;
                            }
                            if (status != RemoteJointDbStatus.Ok)
                                return RemoteErrorMessage(status);

                            // T-joints also upload their situation and foot connections their foot
                            // beam id; other joint types upload only the joint itself.
                            switch (joint.Type)
                            {
                                case JointType.TJoint:
                                    var situation = JointDb.ZGetTJointSituation(joint.Uid);
									status = remoteDb.AddTJointSituation(joint.Uid, situation);
									if (status != RemoteJointDbStatus.Ok) return RemoteErrorMessage(status);
                                    break;
                                case JointType.FootConnection:
                                    var footBeamId = JointDb.ZGetFootBeamId(joint.Uid);
									status = remoteDb.AddFootBeamId(joint.Uid, footBeamId);
									if (status != RemoteJointDbStatus.Ok) return RemoteErrorMessage(status);
                                    break;
                            }

                            // History is gathered during the loop and written locally only after
                            // the commit succeeded, so failed shares leave no local history.
                            historyEntries.AddRange(jointHistoryEntries);
                        }

                        status = remoteDb.CommitTransaction();
                        if (status != RemoteJointDbStatus.Ok)
                            return RemoteErrorMessage(status);
                    }
                    finally
                    {
                        remoteDb?.Dispose();
                    }

                    JointDb.AddHistoryEntries(historyEntries);

                    return null;
				});
			mainTask.Owner = dialogOwner;
            mainTask.ShowDialog();
            // An exception from the lambda goes to ErrorHandler; a non-null Result is a message
            // from a status failure.
            if (mainTask.Error != null)
            {
                ErrorHandler.Handle(mainTask.Error);
                return;
            }

            if (mainTask.Result != null)
            {
                MessageBox.Show(dialogOwner, (string)mainTask.Result, Strings.AluFrameAssistant,
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // Conflicts are listed only when the share as a whole succeeded.
            if (jointConflicts.Count > 0 || partConflicts.Count > 0)
            {
                var dialog = new ListBoxDialogDouble(Strings.RemoteSyncConflictsMessage,
                    Strings.Connections, jointConflicts, Strings.Parts, partConflicts);
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Replays the remote history into the local JointDb and returns whether local data
        /// changed. localChanges is set inside the lambda, so it can be true even when a later step
        /// fails and an error is shown.
        /// </summary>
        internal bool SyncRemote(Window dialogOwner)
        {
            bool localChanges = false;
            var jointConflicts = new List<string>();
            var partConflicts = new List<string>();
            bool fileSystemErrors = false;

            RemoteJointDb remoteDb = null;
            bool init = false;

            var connectTask = new WaitDialog(Strings.RemoteJointDbSyncInProgress,
                DataFolder.FullName, () =>
                {
                    return RemoteJointDb.Connect(
                        Settings.RemoteConnectionsFolder.FullName, true, out remoteDb);
                });
            connectTask.Owner = dialogOwner;
            connectTask.ShowDialog();
            if (connectTask.Error != null)
            {
                ErrorHandler.Handle(connectTask.Error);
                return localChanges;
            }

            var connectionStatus = (RemoteJointDbStatus)connectTask.Result;
            if (connectionStatus == RemoteJointDbStatus.Reinit)
            {
                if (MessageBox.Show(dialogOwner, Strings.RemoteJointDbAskInit, Strings.AluFrameAssistant,
                    MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                {
                    MessageBox.Show(dialogOwner, Strings.RemoteJointDbInitRequired, Strings.AluFrameAssistant,
                        MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return localChanges;
                }
                init = true;
            }
            else if (connectionStatus != RemoteJointDbStatus.Ok)
            {
                MessageBox.Show(dialogOwner, RemoteErrorMessage(connectionStatus), Strings.AluFrameAssistant,
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return localChanges;
            }

            var mainTask = new WaitDialog(Strings.RemoteJointDbSyncInProgress,
                DataFolder.FullName, () =>
                {
					// After a successful Init the database is reopened with the same arguments as
					// the first connect.
					if (init)
                    {
						var status = RemoteJointDb.Init(Settings.RemoteConnectionsFolder.FullName,
							InstallFolder.FullName);
						switch (status)
						{
							case RemoteJointDbStatus.Ok:
								break;

							case RemoteJointDbStatus.Unreachable:
								return Strings.RemoteJointDbUnreachable;
							case RemoteJointDbStatus.Broken:
								return Strings.RemoteJointDbBroken;
							case RemoteJointDbStatus.IoError:
								return Strings.RemoteJointDbInitIoError;
							case RemoteJointDbStatus.FutureVersion:
								return Strings.RemoteJointDbFutureVersion;
							case RemoteJointDbStatus.WriteAccessDenied:
								return Strings.RemoteJointDbInitWriteAccessDenied;
							case RemoteJointDbStatus.Locked:
								return Strings.RemoteJointDbLocked;
							default:
								return $"{Strings.RemoteJointDbUnknownError} ({status.ToString()})";
						}

						var newStatus = RemoteJointDb.Connect(
                            Settings.RemoteConnectionsFolder.FullName, true, out remoteDb);
						if (newStatus != RemoteJointDbStatus.Ok)
							return RemoteErrorMessage(newStatus);
					}

					try
                    {
                        // A missing or different stored remote Uid is overwritten and counts as a
                        // local change.
                        var remoteUid = JointDb.GetRemoteUid();
                        if ((remoteUid == null) || (remoteUid.Value != remoteDb.Uid))
                        {
                            JointDb.SetRemoteUid(remoteDb.Uid);
                            localChanges = true;
                        }

                        // Remote history maps each uid to its latest operation; local history is a
                        // mutable map of the same kind that is updated as entries are applied.
                        var status = remoteDb.GetHistory(out var remoteHistory);
                        if (status != RemoteJointDbStatus.Ok)
                            return RemoteErrorMessage(status);
                        var localHistory = JointDb.GetHistory();

                        // Operations other than the three cases below, for example "PartAdded",
                        // are ignored.
                        foreach (var entry in remoteHistory)
                        {
                            var newEntries = new List<(Guid, string)>();

                            switch (entry.Value)
                            {
                                // A uid already present locally under any operation is skipped. A
                                // missing joint, or missing type-specific data, skips it too, and
                                // joint types other than these two are never added.
                                case "ConnectionAdded":
                                    if (localHistory.ContainsKey(entry.Key))
                                        break;
                                    status = remoteDb.GetJoint(entry.Key, out var jointData);
                                    if (status != RemoteJointDbStatus.Ok)
                                        return RemoteErrorMessage(status);

                                    if (jointData == null)
                                        break;

                                    switch (jointData.Type)
                                    {
                                        case JointType.TJoint:
                                            status = remoteDb.GetTJointSituation(
                                                entry.Key, out var situation);
                                            if (status != RemoteJointDbStatus.Ok)
                                                return RemoteErrorMessage(status);
                                            if (situation == null)
                                                break;
                                            // The situation is pushed only after the joint was
                                            // added. A failed add is either a file-system error,
                                            // which sets the flag only, or a conflict, whose names
                                            // go to the lists.
                                            if (!JointDb.ZPushAddJoint(jointData,
                                                out var localPartConflicts, out newEntries,
                                                out var fileSystemError))
                                            {
                                                if (fileSystemError)
                                                {
													fileSystemErrors = true;
													break;
                                                }
                                                jointConflicts.Add(jointData.Name);
                                                partConflicts.AddRange(localPartConflicts);
                                                break;
                                            }
                                            JointDb.ZPushAddTJointSituation(
                                                jointData.Uid, situation);
                                            localChanges = true;
                                            break;
                                        case JointType.FootConnection:
                                            status = remoteDb.GetFootBeamId(
                                                entry.Key, out var footBeamId);
                                            if (status != RemoteJointDbStatus.Ok)
                                                return RemoteErrorMessage(status);
                                            if (footBeamId == null)
                                                break;
											if (!JointDb.ZPushAddJoint(jointData,
												out var localPartConflicts1, out newEntries,
												out var fileSystemError1))
											{
												if (fileSystemError1)
												{
													fileSystemErrors = true;
													break;
												}
												jointConflicts.Add(jointData.Name);
												partConflicts.AddRange(localPartConflicts1);
												break;
											}
											JointDb.ZPushAddFootBeamId(
                                                jointData.Uid, footBeamId);
                                            localChanges = true;
                                            break;
                                    }

                                    break;
                                // A delete for an unknown uid records an added and deleted pair so
                                // it is known from then on. A delete is applied locally only when
                                // the local latest operation is ConnectionAdded.
                                case "ConnectionDeleted":
                                    if (!localHistory.TryGetValue(entry.Key, out var localOp))
                                    {
                                        newEntries.Add((entry.Key, "ConnectionAdded"));
                                        newEntries.Add((entry.Key, "ConnectionDeleted"));
                                        JointDb.AddHistoryEntries(newEntries);
                                        break;
                                    }
                                    if (localOp != "ConnectionAdded")
                                        break;

                                    JointDb.ZPushDeleteJoint(entry.Key, out newEntries);
                                    localChanges = true;
                                    break;
                                // Same pattern as connections, using PartAdded and PartDeleted.
                                case "PartDeleted":
                                    if (!localHistory.TryGetValue(entry.Key, out var localOp2))
                                    {
                                        newEntries.Add((entry.Key, "PartAdded"));
                                        newEntries.Add((entry.Key, "PartDeleted"));
                                        JointDb.AddHistoryEntries(newEntries);
                                        break;
                                    }
                                    if (localOp2 != "PartAdded")
                                        break;

                                    JointDb.ZPushDeletePart(entry.Key, out newEntries);
                                    localChanges = true;
                                    break;
                            }

                            // Merging into localHistory lets later remote entries in this pass see
                            // the result. For the pair above, the uid ends as "ConnectionDeleted"
                            // because the later entry overwrites the earlier one.
                            foreach (var newEntry in newEntries)
                            {
                                var uid = newEntry.Item1;
                                var operation = newEntry.Item2;
                                localHistory[uid] = operation;
                            }
                        }
                    }
                    finally
                    {
                        remoteDb?.Dispose();
                    }

                    return null;
                });
            mainTask.Owner = dialogOwner;
            mainTask.ShowDialog();
            if (mainTask.Error != null)
            {
                ErrorHandler.Handle(mainTask.Error);
                return localChanges;
            }

            // Only one outcome is shown, in this order of precedence: error message, file-system
            // errors, conflicts.
            if (mainTask.Result != null)
            {
                MessageBox.Show(dialogOwner, (string)mainTask.Result, 
                    Strings.AluFrameAssistant, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
			else if (fileSystemErrors)
			{
				MessageBox.Show(dialogOwner, Strings.RemoteSyncFileSystemError,
					Strings.AluFrameAssistant, MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
			else if (jointConflicts.Count > 0 || partConflicts.Count > 0)
            {
                var dialog = new ListBoxDialogDouble(Strings.RemoteSyncConflictsMessage, Strings.Connections,
                    jointConflicts, Strings.Parts, partConflicts);
                dialog.ShowDialog();
            }

            return localChanges;
        }

        /// <summary>
        /// Runs the same replay without dialogs. With no remoteDb given, it returns Ok when sharing
        /// is disabled, otherwise opens the database itself and disposes it at the end. A database
        /// passed in stays open for the caller. Conflicts and file-system errors are ignored, and a
        /// failed fetch does not stop the loop; result holds the status of the latest failed fetch,
        /// or Ok.
        /// </summary>
        internal RemoteJointDbStatus SyncRemoteSilent(RemoteJointDb remoteDb = null)
        {
            bool closeRemote = false;
            if (remoteDb == null)
            {
                if (!Settings.EnableJointSharing)
                    return RemoteJointDbStatus.Ok;

                var status = RemoteJointDb.Connect(
                    Settings.RemoteConnectionsFolder.FullName, true, 0, out remoteDb);

                if (status != RemoteJointDbStatus.Ok)
                    return status;

                closeRemote = true;
            }

            try
            {
                // No local-change flag is tracked here, unlike SyncRemote.
                var remoteUid = JointDb.GetRemoteUid();
                if ((remoteUid == null) || (remoteUid.Value != remoteDb.Uid))
                    JointDb.SetRemoteUid(remoteDb.Uid);

                var status = remoteDb.GetHistory(out var remoteHistory);
                if (status != RemoteJointDbStatus.Ok)
                    return status;
                var localHistory = JointDb.GetHistory();
                var result = RemoteJointDbStatus.Ok;

                foreach (var entry in remoteHistory)
                {
                    var newEntries = new List<(Guid, string)>();

                    switch (entry.Value)
                    {
                        case "ConnectionAdded":
                            if (localHistory.ContainsKey(entry.Key))
                                break;
                            status = remoteDb.GetJoint(entry.Key, out var jointData);
                            if (status != RemoteJointDbStatus.Ok)
                            {
                                result = status;
                                break;
                            }
                            if (jointData == null)
                                break;
                            switch (jointData.Type)
                            {
                                case JointType.TJoint:
                                    status = remoteDb.GetTJointSituation(jointData.Uid, out var situation);
                                    if (status != RemoteJointDbStatus.Ok)
                                    {
                                        result = status;
                                        break;
                                    }
                                    if (situation == null)
                                        break;
                                    // Conflict and file-system outputs are discarded; a failed add
                                    // simply skips the joint's extra data.
                                    if (!JointDb.ZPushAddJoint(jointData, out var _, out newEntries, out var _))
                                        break;
                                    JointDb.ZPushAddTJointSituation(jointData.Uid, situation);
                                    break;
                                case JointType.FootConnection:
                                    status = remoteDb.GetFootBeamId(jointData.Uid, out var footBeamId);
                                    if (status != RemoteJointDbStatus.Ok)
                                    {
                                        result = status;
                                        break;
                                    }
                                    if (footBeamId == null)
                                        break;
                                    if (!JointDb.ZPushAddJoint(jointData, out var _, out newEntries, out var _2))
                                        break;
                                    JointDb.ZPushAddFootBeamId(jointData.Uid, footBeamId);
                                    break;
                            }
                            break;
                        // Unknown uids get the added and deleted pair as in SyncRemote; only a
                        // local ConnectionAdded leads to a local delete.
                        case "ConnectionDeleted":
                            if (!localHistory.TryGetValue(entry.Key, out var localOp))
                            {
                                newEntries.Add((entry.Key, "ConnectionAdded"));
                                newEntries.Add((entry.Key, "ConnectionDeleted"));
                                JointDb.AddHistoryEntries(newEntries);
                                break;
                            }

                            if (localOp != "ConnectionAdded")
                                break;

                            JointDb.PushDeleteJoint(entry.Key, out newEntries);
                            break;
                        case "PartDeleted":
                            if (!localHistory.TryGetValue(entry.Key, out var localOp2))
                            {
                                newEntries.Add((entry.Key, "PartAdded"));
                                newEntries.Add((entry.Key, "PartDeleted"));
                                JointDb.AddHistoryEntries(newEntries);
                                break;
                            }

                            if (localOp2 != "PartAdded")
                                break;

                            JointDb.PushDeletePart(entry.Key, out newEntries);
                            break;
                    }

                    foreach (var newEntry in newEntries)
                    {
                        var uid = newEntry.Item1;
                        var operation = newEntry.Item2;
                        localHistory[uid] = operation;
                    }
                }

                return result;
            }
            finally
            {
                // Only a database opened by this method is disposed.
                if (closeRemote)
                {
                    remoteDb?.Dispose();
                }
            }
        }

        /// <summary>
        /// Opens the remote database for sharing, initializing it on Reinit after asking through
        /// WinForms message boxes. It then brings local data up to date with SyncRemoteSilent on
        /// the same open database. That call leaves a passed-in database open, so on success the
        /// caller receives it through remoteDb and owns disposal.
        /// </summary>
        internal RemoteJointDbStatus GetRemoteForSharing(out RemoteJointDb remoteDb)
        {
			var status = RemoteJointDb.Connect(
				Settings.RemoteConnectionsFolder.FullName, false, out remoteDb);
            try
            {
                if (status == RemoteJointDbStatus.Reinit)
                {
                    if (ShowMessage(Strings.RemoteJointDbAskInit, System.Windows.Forms.MessageBoxIcon.Question,
                        System.Windows.Forms.MessageBoxButtons.YesNo) != System.Windows.Forms.DialogResult.Yes)
                    {
                        ShowMessage(Strings.RemoteJointDbInitRequired, 
                            System.Windows.Forms.MessageBoxIcon.Exclamation,
                            System.Windows.Forms.MessageBoxButtons.OK);
                        return status;
                    }
                    var initStatus = RemoteJointDb.Init(Settings.RemoteConnectionsFolder.FullName,
                        InstallFolder.FullName);
                    string message;
                    // Ok and any unlisted Init status leave message null and fall through to
                    // reconnecting; each listed failure is shown and returned.
                    switch (initStatus)
                    {
                        case RemoteJointDbStatus.Unreachable:
                            message = Strings.RemoteJointDbUnreachable;
                            break;
                        case RemoteJointDbStatus.Broken:
                            message = Strings.RemoteJointDbBroken;
                            break;
                        case RemoteJointDbStatus.IoError:
                            message = Strings.RemoteJointDbInitIoError;
                            break;
                        case RemoteJointDbStatus.FutureVersion:
                            message = Strings.RemoteJointDbFutureVersion;
                            break;
                        case RemoteJointDbStatus.WriteAccessDenied:
                            message = Strings.RemoteJointDbInitWriteAccessDenied;
                            break;
                        case RemoteJointDbStatus.Locked:
                            message = Strings.RemoteJointDbLocked;
                            break;
                        default:
                            message = null;
                            break;
                    }
                    if (message != null)
                    {
                        ShowMessage(message, System.Windows.Forms.MessageBoxIcon.Exclamation,
                            System.Windows.Forms.MessageBoxButtons.OK);
                        return initStatus;
                    }
                    status = RemoteJointDb.Connect(Settings.RemoteConnectionsFolder.FullName, false, 
                        out remoteDb);
                }

                // A non-Ok status, including Reinit after refusal, is returned without syncing.
                return status == RemoteJointDbStatus.Ok ? SyncRemoteSilent(remoteDb) : status;
            }
            catch
            {
                // Only exceptions dispose the database here; the bare throw rethrows with the
                // original stack trace.
                remoteDb?.Dispose();
                throw;
            }
        }

	}
}
