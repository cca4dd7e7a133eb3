/*
 * Asks an external checker tool whether a newer version exists and, after a yes from the user,
 * starts an updater. Both public entry points first run NewVersionAvailable, which starts the tool
 * at CheckUpdateToolFilePath with the SolidWorks year version and the current version, reads its
 * first output line and stores the reported version in newVersionString. PermissionToUpdate and
 * StartUpdateTool read that field, and in this class they are only called after
 * NewVersionAvailable returned true. A missing tool, an empty current version or any exception
 * counts as no update.
 */
using Zenledex.Core.ErrorHandling;
using log4net;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using static SolidWorks.Interop.swconst.swMessageBoxBtn_e;
using static SolidWorks.Interop.swconst.swMessageBoxIcon_e;
using static SolidWorks.Interop.swconst.swMessageBoxResult_e;
using DStVAssistant.Branding;
using DStVAssistant.Resources;

namespace DStVAssistant.AddinClasses
{
    class VersionChecker
    {
        public const string OutputFileName = "checkUpdateResult.txt";
        
        private readonly string solidworksVersion;
        /// <summary>
        /// Set only by InvokeCheckerTool when the tool answers TRUE, so it holds a value only after
        /// a successful check.
        /// </summary>
        private string newVersionString;

        private string CurrentVersion { get { return DStVAssistantAddin.Instance.FullVersionAsString; } }

        public VersionChecker()
        {
            solidworksVersion = Zenledex.Core.Solidworks.GetSolidworksYearVersion();
        }

        /// <summary>
        /// Unlike WarnIfUpdateAvailable, this tells the user when no update was found; answering No
        /// to the prompt ends it without further messages.
        /// </summary>
        public void CheckForUpdatesPopup()
        {
            if (NewVersionAvailable())
            {
                if (PermissionToUpdate())
                {
                    GenericErrorHandling.InvokeAction(DStVAssistantAddin.messengerInstance, StartUpdateTool);
                }
            }
            else
            {
                DStVAssistantAddin.messengerInstance.SendMessageToUser(GlobalResources.noUpdateAvailable, swMbInformation, swMbOk, BrandingConstants.ApplicationName);
            }
        }

        /// <summary>
        /// Silent variant: nothing is shown when no newer version is reported.
        /// </summary>
        public void WarnIfUpdateAvailable()
        {
            if (NewVersionAvailable() && PermissionToUpdate())
            {
                GenericErrorHandling.InvokeAction(DStVAssistantAddin.messengerInstance, StartUpdateTool);
            }
        }

        private bool PermissionToUpdate()
        {
            // A version ending in 'b', for example "2.1.0b", picks the beta message; any other
            // version picks the regular update message.
            var updateMsg = (newVersionString.Last() == 'b')
                ? string.Format(GlobalResources.applicationBetaAvailable, BrandingConstants.ApplicationName)
                : string.Format(GlobalResources.applicationUpdateIsAvailable, BrandingConstants.ApplicationName);
            // Only a Yes answer counts as permission.
            return DStVAssistantAddin.messengerInstance.SendMessageToUser(updateMsg, swMbInformation, swMbYesNo, BrandingConstants.ApplicationName) == swMbHitYes;
        }

        private void StartUpdateTool()
        {
            string additionalArguments = "";
            if (!string.IsNullOrEmpty(newVersionString))
            {
                // For example, year version 2022 and new version 2.1.0b give
                // "/toswversion=SW2022SSP2.1.0b".
                additionalArguments = $"/toswversion=SW{solidworksVersion}SSP{newVersionString}";
            }
            DirectoryInfo directory = new DirectoryInfo(DStVAssistantAddin.Instance.CheckUpdateToolFilePath);
            // The file path is treated as a directory, so two Parent steps lead one folder above
            // the tool's folder: a tool at C:\X\A\tool.exe starts C:\X\VeltaRio.exe.
            Process.Start(new ProcessStartInfo(Path.Combine(directory.Parent.Parent.FullName, "VeltaRio.exe"), additionalArguments));
        }

        private bool NewVersionAvailable()
        {
            try
            {
                string toolFilePath = DStVAssistantAddin.Instance.CheckUpdateToolFilePath;
                string currentVersion = DStVAssistantAddin.Instance.FullVersionAsString;
                if (File.Exists(toolFilePath) && !string.IsNullOrEmpty(currentVersion))
                {
                    return InvokeCheckerTool(toolFilePath);
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                // Errors are logged and turned into "no update", so a failing check never reaches
                // the caller.
                log.Warn("Version could not be checked because an error occured", e);
                return false;
            }
        }

        private bool InvokeCheckerTool(string fileName)
        {
            var arguments = CheckerToolArguments();
            var process = SetupProcess(fileName, arguments);
            process.Start();
            // Stderr is read asynchronously so that a full error pipe cannot stall the tool while
            // stdout is read synchronously.
            process.BeginErrorReadLine();
            bool toBeDownloaded = false;
            // Only the first output line is used; the expected form is "TRUE <version>", for
            // example "TRUE 2.1.0b".
            if (!process.StandardOutput.EndOfStream)
            {
                var output = process.StandardOutput.ReadLine().Split(' ');
                if (output.Length == 2 && string.Equals(output[0], "TRUE", StringComparison.OrdinalIgnoreCase))
                {
                    newVersionString = output[1];
                    toBeDownloaded = true;
                }
            }
            // The rest of stdout is drained before WaitForExit; otherwise the tool could block on
            // a full output pipe and the wait would never end.
            process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return toBeDownloaded;
        }

        private string CheckerToolArguments()
        {
            // For example: "/program=solidworks /version=2022 /currentsspversion=2.0.0 /console".
            return $"/program=solidworks /version={solidworksVersion} /currentsspversion={CurrentVersion} /console";
        }

        private Process SetupProcess(string fileName, string arguments)
        {
            // Redirecting the streams requires UseShellExecute to be false; the tool runs without
            // a window and inside its own folder.
            ProcessStartInfo startInfo = new ProcessStartInfo(fileName, arguments)
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                CreateNoWindow = true,
                WorkingDirectory = new FileInfo(fileName).Directory.FullName
            };
            return new Process()
            {
                StartInfo = startInfo
            };
        }


        private static readonly ILog log = LogManager.GetLogger(typeof(VersionChecker));
    }
}
