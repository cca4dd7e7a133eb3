/*
 * Exposes the add-in's commands to the host application through COM. Enable methods return 1 or 0
 * to turn command items on or off, and the other methods open property manager pages, windows or
 * jobs. Most command methods catch exceptions and pass them to the shared exception handler so
 * that a failure does not escape into the host. Pages are taken from PmpList, whose pages are
 * already created and registered.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using Zenledex.Core;
using Zenledex.Core.Enums;
using Zenledex.Errors;
using Zenledex.Core.Sw;

namespace Zenledex.AluFrame
{
    /// <summary>
    /// Visible to COM because the host calls these public methods by name, so their names and
    /// signatures must match what the command setup refers to.
    /// </summary>
    [ComVisible(true)]
    public class CallbackTarget
    {
        private readonly Addin Addin;
        private readonly PmpList PmpList;
        private readonly IHandleException ExceptionHandler;
        /// <summary>
        /// Set by the first exception in an enable check. From then on both enable methods return 0
        /// without querying the model, so a failing check is handled once rather than on every
        /// later call.
        /// </summary>
        private bool EnableFailure;

        internal CallbackTarget(Addin addin, PmpList pmpList, IHandleException exceptionHandler)
        {
            Addin = addin ?? throw new ArgumentNullException(nameof(addin));
            PmpList = pmpList ?? throw new ArgumentNullException(nameof(pmpList));
            ExceptionHandler = exceptionHandler ?? throw new ArgumentNullException(nameof(exceptionHandler));
        }

        private bool Licensed()
        {
            return Addin.License.IsOkay();
        }

        /// <summary>
        /// Requires the active model to be a ModelDoc; any other IModel implementation makes the
        /// cast throw, which the callers catch.
        /// </summary>
        private bool Blocked(IModel modelDoc)
        {
            ModelDoc doc = (ModelDoc)modelDoc;
            return doc.IsBlocked();
        }

        /// <summary>
        /// Enables commands even with no open document, and only a blocked document disables them.
        /// The license is not checked here.
        /// </summary>
        public int EnableAlways()
        {
            if (EnableFailure)
            {
                return 0;
            }
            try
            {
                IModel modelDoc = Addin.SldWorks.GetActiveModel();
                if (modelDoc is null)
                {
                    return 1;
                }
                return Blocked(modelDoc) ? 0 : 1;
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
                EnableFailure = true;
                return 0;
            }
        }

        public int EnableInAssembly()
        {
            if (EnableFailure)
            {
                return 0;
            }
            try
            {
                IModel modelDoc = Addin.SldWorks.GetActiveModel();
                if (modelDoc is null)
                {
                    return 0;
                }
                bool assembly = modelDoc.GetModelType() == ModelType.Assembly;
                bool blocked = Blocked(modelDoc);

                // Licensed is evaluated last, so the license is only queried for an unblocked
                // assembly.
                return assembly && !blocked && Licensed() ? 1 : 0;
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
                EnableFailure = true;
                return 0;
            }
        }

        public void ShowSettingsWindow()
        {
            try
            {
                // The icon is read from the add-in's data folder, the same file that the database
                // browser uses.
                var iconFile = new System.IO.FileInfo(System.IO.Path.Combine(Addin.DataFolder.FullName, "mainicon_128.png"));
                var window = new SettingsGui.AluSettingsWindow(Addin.Settings, iconFile, Addin.AddinInfo, Addin.InstallFolder);
                IntPtr hwnd = Addin.SldWorks.GetWindowHandle();
                window.Show(hwnd);
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        public void ShowDbBrowser()
        {
            try
            {
                var iconFile = new System.IO.FileInfo(System.IO.Path.Combine(Addin.DataFolder.FullName, "mainicon_128.png"));
                var window = new DbBrowser(Addin, iconFile, Addin.SldWorks.GetWindowHandle());
                window.Show();
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        public void ShowBeamPmp()
        {
            try
            {
                ModelDoc modelDoc = (ModelDoc)Addin.SldWorks.GetActiveModel();
                // A document without a path has never been saved, so the user is asked to save the
                // assembly first and no page opens.
                if (modelDoc.GetPath() is null)
                {
                    Addin.SldWorks.ShowWarningMessage(Strings.SaveAssemblyMessage);
                    return;
                }
                // Selections are cleared so the page starts empty instead of picking up whatever
                // was selected before.
                modelDoc.ClearSelections();
                PmpList.BeamPmp.Show();
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        public void ShowCutBeamsPmp()
        {
            try
            {
                ModelDoc modelDoc = (ModelDoc)Addin.SldWorks.GetActiveModel();
                modelDoc.ClearSelections();
                PmpList.CutBeamsPmp.Show();
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        public void ShowFaceCutPmp()
        {
            ModelDoc modelDoc = (ModelDoc)Addin.SldWorks.GetActiveModel();
            modelDoc.ClearSelections();
            PmpList.FaceCutPmp.Show();
        }

        public void ShowStdConnCreatePmp()
        {
            try
            {
                ModelDoc modelDoc = (ModelDoc)Addin.SldWorks.GetActiveModel();
                modelDoc.ClearSelections();
                PmpList.StdConnCreatePmp.Show();
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        public void ShowStdConnInsertPmp()
        {
            try
            {
                // When this setting is on, the shared joint database is synced behind a modal wait
                // dialog owned by the host window, so the page opens only after the sync returns.
                if (Addin.Settings.AutoDownloadSharedJoints)
                {
                    var dialog = new WaitDialog(
                        Strings.RemoteJointDbSyncInProgress,
                        Addin.DataFolder.FullName,
                        () => Addin.SyncRemoteSilent());
                    dialog.SetWin32Owner(Addin.SldWorks.GetWindowHandle());
                    dialog.ShowDialog();
                }
                ModelDoc modelDoc = (ModelDoc)Addin.SldWorks.GetActiveModel();
                modelDoc.ClearSelections();
                PmpList.StdConnInsertPmp.Show();
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        public void ShowFootCreatePmp()
        {
            try
            {
                ModelDoc modelDoc = (ModelDoc)Addin.SldWorks.GetActiveModel();
                modelDoc.ClearSelections();
                PmpList.FootCreatePmp.Show();
            }
            catch (Exception ee)
            {
                ExceptionHandler.Handle(ee);
            }
        }

        public void ShowFootInsertPmp()
        {
            try
            {
                if (Addin.Settings.AutoDownloadSharedJoints)
                {
                    var dialog = new WaitDialog(
                        Strings.RemoteJointDbSyncInProgress,
                        Addin.DataFolder.FullName,
                        () => Addin.SyncRemoteSilent());
                    dialog.SetWin32Owner(Addin.SldWorks.GetWindowHandle());
                    dialog.ShowDialog();
                }
                ModelDoc modelDoc = (ModelDoc)Addin.SldWorks.GetActiveModel();
                modelDoc.ClearSelections();
                PmpList.FootInsertPmp.Show();
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        public void ShowDeleteConnPmp()
        {
            try
            {
                ModelDoc modelDoc = (ModelDoc)Addin.SldWorks.GetActiveModel();
                modelDoc.ClearSelections();
                PmpList.DeleteConnPmp.Show();
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        public void SyncBeamArchive()
        {
            // Logs go into an "Archive Logs" folder under the cache folder; DirectoryInfo.Create
            // does nothing if the folder already exists.
            var directory = new System.IO.DirectoryInfo(System.IO.Path.Combine(Addin.CacheFolder.FullName, "Archive Logs"));
            directory.Create();
            var job = new AluArchive.Sw.ArchiveJob(Addin.BeamDb, Addin.SectionDb, Addin.SldWorks, directory);
            try
            {
                job.Run();
            }
            catch (Exception e)
            {
                // Archive job failures go to the host wrapper's exception handler rather than to
                // this object's handler.
                Addin.SldWorks.ExceptionHandler.Handle(e);
            }
        }

        public void UpdateAssembly()
        {
            try
            {
                // The active model must be an assembly; otherwise the cast throws and the
                // exception is passed to the handler.
                var assembly = new Alu.AluAssembly((IAssemblyModel)Addin.SldWorks.GetActiveModel());
                assembly.Update(Addin.BeamDb, (Alu.IJointDb)Addin.JointDb, Addin.SectionDb);
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        public void ShowExportBomPmp()
        {
            try
            {
                ModelDoc modelDoc = (ModelDoc)Addin.SldWorks.GetActiveModel();
                if (modelDoc.GetPath() is null)
                {
                    Addin.SldWorks.ShowWarningMessage(Strings.SaveAssemblyMessage);
                    return;
                }
                modelDoc.ClearSelections();
                PmpList.ExportBomPmp.Show();
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        public void ShowMetadataPmp()
        {
            try
            {
                ModelDoc modelDoc = (ModelDoc)Addin.SldWorks.GetActiveModel();
                modelDoc.ClearSelections();
                PmpList.MetadataPmp.Show();
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
            }
        }

        /// <summary>
        /// Always reports success to the host.
        /// </summary>
        public int OpenFlyout(string key)
        {
            Addin.SldWorks.OpenFlyout(key);
            return 1;
        }
    }
}
