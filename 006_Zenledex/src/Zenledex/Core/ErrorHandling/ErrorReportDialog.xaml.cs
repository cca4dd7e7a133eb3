/*
 * Shows an error dialog with the exception details and lets the user either mail a zipped log
 * archive or open the log folder. Static state is shared by every instance: AddLogFile collects
 * extra log paths, and IconLocation feeds MainIcon. InjectIconLocation must therefore run before
 * any dialog is constructed. The constructor tries to create an Outlook automation object. If that
 * fails, the send button becomes an open-folder button and an email row appears for manual
 * reporting. On send, registered extra logs are optionally copied into the log root,
 * LogArchive.ZipAllLogs zips that folder, and the archive is attached to a new mail item. Any
 * failure shows FatalErrorDialog.
 */
using Zenledex.Core.Resources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Interop;

namespace Zenledex.Core.ErrorHandling
{
    public partial class ErrorReportDialog
    {
        /// <summary>
        /// Registers a path whose file is copied into the log root when the user ticks the
        /// extra-logs option. Duplicates are kept; the second copy simply replaces the first.
        /// </summary>
        public static void AddLogFile(string LogFile)
        {
            AdditionalLogFiles.Add(LogFile);
        }
        /// <summary>
        /// Static, so it is shared by every dialog for the life of the process and is never cleared
        /// here.
        /// </summary>
        private static List<string> AdditionalLogFiles = new List<string>();
        /// <summary>
        /// Shows the checkbox only once at least one extra log file has been registered. Hidden
        /// keeps the checkbox's layout space, unlike Collapsed.
        /// </summary>
        public Visibility CheckboxVisibility
        {
            get
            {
                if (AdditionalLogFiles.Count > 0)
                {
                    return Visibility.Visible;
                }
                return Visibility.Hidden;
            }
        }

        /// <summary>
        /// Read by both the send and open-folder paths to decide whether registered extra logs are
        /// copied first.
        /// </summary>
        public bool IsSendAdditionLogs { get; set; }

        /// <summary>
        /// Evaluated per instance at construction from the static IconLocation, so a later
        /// InjectIconLocation call does not change dialogs that already exist.
        /// </summary>
        public Uri MainIcon { get; } = new Uri(IconLocation);

        private static string IconLocation;
        public static void InjectIconLocation(string iconlocation)
        {
            IconLocation = iconlocation;
        }

        /// <summary>
        /// Late-bound COM object, or null when it could not be created. Null selects the
        /// open-folder flow both here and in the send handler.
        /// </summary>
        private readonly object outlook;
        /// <summary>
        /// Holds ZipAllLogs' result from the last send. An empty value means zipping failed.
        /// </summary>
        private string archiveFile;
        private readonly Application application;

        /// <summary>
        /// Texts are first filled for the mail case, then overridden further down when no mail
        /// client is found, so this order of steps matters.
        /// </summary>
        public ErrorReportDialog(Application application, string detailsText)
        {
            this.application = application;
            InitializeComponent();

            Title = application.Name;
            ImgErrorIcon.Source = WPFHelper.WindowsErrorIconSource();
            GenericMessage.Text = string.Format(GeneralRes.internalErrorOccured, application.ErrorReportEmail);
            BtnOkay.Content = GeneralRes.buttonOkay;
            BtnSendReport.Content = GeneralRes.buttonSendReport;
            DetailsExpander.Header = GeneralRes.details;
            DetailsText.Text = detailsText;
            EmailRow.Visibility = Visibility.Collapsed;

            // Makes the SolidWorks main frame the owner so the dialog stays above it.
            WPFHelper.SetSolidworksAsOwner(this);

            try
            {
                // Passing true makes an unknown ProgID throw, which the catch below handles the
                // same way as a failed CreateInstance.
                Type type = Type.GetTypeFromProgID("Outlook.Application", true);
                outlook = Activator.CreateInstance(type);
            }
            catch
            {
                outlook = null;
            }

            // Without a mail client, the message names LogArchive.FileName, and the email row with
            // its copy button lets the user send the report by hand.
            if (outlook == null)
            {
                BtnSendReport.Content = GeneralRes.buttonOpenFolder;
                GenericMessage.Text = string.Format(GeneralRes.internalErrorOccuredFolder, LogArchive.FileName);
                EmailLabel.Content = string.Format(GeneralRes.errorReportEmailLabel, application.ErrorReportEmail);
                CopyText.Text = GeneralRes.buttonCopyEmail;
                EmailRow.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Copies each registered file that exists into rootLogPath under its own file name and
        /// silently skips missing sources. For example, C:\x\a.log becomes &lt;root&gt;\a.log,
        /// where a later ZipAllLogs picks it up if it ends in .txt or .log.
        /// </summary>
        private void CopyAdditionalFilesToZipLocation(string rootLogPath)
        {
            foreach (var files in AdditionalLogFiles)
            {
                if (File.Exists(files))
                {

                    var name = Path.GetFileName(files);
                    var file = Path.Combine(rootLogPath, name);
                    //Delete Existing Files
                    if (File.Exists(file))
                    {
                        // File.Copy without the overwrite flag throws when the target exists, so
                        // any older copy is removed first.
                        File.Delete(file);
                    }
                    File.Copy(files, file);
                }
            }
        }

        private bool NoOutlookOrZip()
        {
            return outlook == null || string.IsNullOrEmpty(archiveFile);
        }
        
        private void BtnOkay_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Any exception in this flow, including those from the mail object's late-bound calls, is
        /// swallowed and replaced by FatalErrorDialog.
        /// </summary>
        private void BtnSendReport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (outlook == null)
                {
                    OpenExplorer();
                }
                else
                {
                    if (IsSendAdditionLogs)
                    {
                        CopyAdditionalFilesToZipLocation(application.LogRootDirectory.FullName);
                    }
                    // Extra logs must be copied before zipping, or they would be missing from the
                    // archive.
                    archiveFile = LogArchive.ZipAllLogs(application.LogRootDirectory);
                    // An empty path means ZipAllLogs already logged a failure; the user gets the
                    // folder instead.
                    if (string.IsNullOrEmpty(archiveFile))
                    {
                        OpenExplorer();
                        return;
                    }
                    // dynamic lets the members below resolve at run time against the COM object.
                    dynamic mailItem = outlook.GetType().InvokeMember("CreateItem", BindingFlags.InvokeMethod, null, outlook, new object[] { 0 });
                    mailItem.To = application.ErrorReportEmail;
                    mailItem.Subject = MailSubject();
                    mailItem.Body = MailMessage();
                    mailItem.Attachments.Add(archiveFile, 1, Type.Missing, Type.Missing);
                    mailItem.Display(true);
                }
            }
            catch
            {
                FatalErrorDialog errorDialog = new FatalErrorDialog(application.Name);
                errorDialog.ShowDialog();
            }
        }

        /// <summary>
        /// Copies extra logs when requested, then opens the log root in Explorer. It does not zip.
        /// </summary>
        private void OpenExplorer()
        {
            if (IsSendAdditionLogs)
            {
                CopyAdditionalFilesToZipLocation(application.LogRootDirectory.FullName);
            }
            System.Diagnostics.Process.Start("explorer.exe", application.LogRootDirectory.FullName);
        }
        private string MailSubject()
        {
            // The UTC time is formatted with the current culture's default date format.
            return string.Format("Error Report {0} Solidworks, UTC {1}", application.Name, DateTime.UtcNow);
        }

        private string MailMessage()
        {
            // The body is the add-in version, the SolidWorks revision number, a blank line, then
            // the localized report text.
            return string.Format("Version {0}, ", application.Version) +
                "Solidworks version " + Solidworks.SwApp.RevisionNumber() + Environment.NewLine +
                Environment.NewLine +
                GeneralRes.mailErrorReportBody + " " + Environment.NewLine;
        }

        private void BtnCopyEmail_Click(object sender, RoutedEventArgs e)
        {
            // Supports manual reporting when no mail client could be started.
            Clipboard.SetText(application.ErrorReportEmail);
        }
    }
}
