using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace VeltaRio
{
    using static VeltaRio;

    /// <summary>
    /// State and steps of the DStV Assistant for SOLIDWORKS: the versions installed per SOLIDWORKS
    /// release, install and uninstall of a version. The release is SWX.SWVersionToInstallFor.
    /// </summary>
    public static class Dstv
    {
        /// <summary>The wizard runs for the DStV Assistant instead of the SSP for SOLIDWORKS.</summary>
        public static bool DstvMode { get; set; }

        public static string Version { get; set; } = "";

        /// <summary>Version with the "_n" suffix of a fresh install beside an existing one.</summary>
        public static string FreshInstVersion { get; set; } = "";

        public static string SelectedVersion { get; set; }

        public static string InstallPath { get; set; } = "";

        public static string LicServHost { get; set; } = "";

        public static string LicServPort { get; set; } = "";

        public static string PublicFolderPath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Zenledex", "Kl_DStV4SWX") + @"\";

        public static List<string> GetInstalledVersions() => GetInstalledVersions(SWX.SWVersionToInstallFor);

        public static List<string> GetInstalledVersions(int swVersion) =>
            SWXRegistry.GetVersionKeys(DstvRegistry.RegistrySWRootPath, swVersion);

        public static int GetInstalledVersionsCount() => GetInstalledVersions().Count;

        public static string GetInstallPathForVersion(string version) => GetInstallPathForVersion(SWX.SWVersionToInstallFor, version);

        public static string GetInstallPathForVersion(int swVersion, string version) =>
            ReadValueFromRegistry(string.Format(CultureInfo.InvariantCulture, DstvRegistry.RegFolderPathTemplate, swVersion, version), "installPath", false) ?? "";

        public static string GetVersionFromInstallPath(string path) =>
            SWXRegistry.GetVersionFromInstallPath(DstvRegistry.RegistrySWRootPath, SWX.SWVersionToInstallFor, path);

        public static string CheckPathForExistingInstall(string path) => GetVersionFromInstallPath(path);

        public static List<string> GetAvailableVersions(int forSWVersion) =>
            SWXZip.GetVersionsInZip(DstvZIP.ZipFileName, forSWVersion);

        /// <summary>
        /// Installs Version for SWX.SWVersionToInstallFor into InstallPath: setup copy, unpacking,
        /// program key, uninstall entry and add-in registration, reporting to the form. Returns at the
        /// setup copy, which runs in the background: the page disables its buttons, SetSWProgress(100)
        /// then enables Finish; a failure is shown as an error message.
        /// </summary>
        public static async void InstallDstvForSW()
        {
            try
            {
                KLForm.SetSWProgress(10, "");
                await Task.Yield(); // returns to the page even when the work below is done at its await
                await Task.Run(DstvZIP.ExtractSWDstvCabPublicFolderFile);
                DstvZIP.SWCopyZIPFileToPublicFolder();
                DstvZIP.UnpackZip();
                KLForm.SetSWProgress(50, "");
                DstvRegistry.WriteRegistry();
                DstvRegistry.WriteUninstallRegistry();
                DstvRegistry.WriteAddInRegistry(SWX.SWVersionToInstallFor);
                Log.InstallLog(string.Format(CultureInfo.InvariantCulture, "DStV Assistant {0} for SOLIDWORKS {1} installed in {2}", Version, SWX.SWVersionToInstallFor, InstallPath));
                KLForm.SetSWProgress(100, "");
            }
            catch (Exception e)
            {
                Log.SWError(e);
                Log.InstallLog("FAILED: DStV install. " + e.Message);
                MessageBox.Show("Error: \n\r" + e.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Removes SWX.VersionToUninstall (or each of SWX.VersionsToUninstall) of the chosen release:
        /// uninstall entry, program key and install folder.
        /// </summary>
        public static void UninstallDstvForSW()
        {
            var versions = SWX.VersionsToUninstall.Count > 0 ? SWX.VersionsToUninstall.ToList() : new List<string> { SWX.VersionToUninstall };
            KLForm.SetSWSSPUninstallProgress(10, "");
            string chosen = SWX.VersionToUninstall;
            KillSchrbdlgAndProfileManagerProcesses(); // they hold the install folders
            foreach (string version in versions)
            {
                try
                {
                    SWX.VersionToUninstall = version;
                    string path = GetInstallPathForVersion(version);
                    DstvRegistry.DeleteUninstallKeysFromRegistry();
                    DstvRegistry.DeleteProgramKeyFromRegistry(string.Format(CultureInfo.InvariantCulture, DstvRegistry.RegFolderPathTemplate, SWX.SWVersionToInstallFor, version), false);
                    if (!string.IsNullOrEmpty(path) && Directory.Exists(path)) Directory.Delete(path, true);
                    Log.InstallLog(string.Format(CultureInfo.InvariantCulture, "DStV Assistant {0} for SOLIDWORKS {1} uninstalled ({2})", version, SWX.SWVersionToInstallFor, path));
                }
                catch (Exception e)
                {
                    Log.SWError(e);
                }
            }
            SWX.VersionToUninstall = chosen;
            SWX.VersionsToUninstall.Clear();
            KLForm.SetSWSSPUninstallProgress(100, "");
        }

        /// <summary>
        /// After the install: logs when the SSP for SOLIDWORKS is installed for the same release too,
        /// then closes the wizard.
        /// </summary>
        public static void CheckForInstalledSSPVersion()
        {
            if (SWX.GetInstalledVersions(SWX.SWVersionToInstallFor, false).Count > 0)
            {
                Log.InstallLog("The SSP for SOLIDWORKS is installed for SOLIDWORKS " + SWX.SWVersionToInstallFor + " too.");
            }
            KLForm.directClose = true;
            SoftClose();
        }
    }
}
