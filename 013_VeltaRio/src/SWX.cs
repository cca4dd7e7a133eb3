using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Win32;

namespace VeltaRio
{
    using static VeltaRio;

    /// <summary>
    /// State and steps of the SSP for SOLIDWORKS installation: the installed SOLIDWORKS releases,
    /// the SSP versions installed for them, install and uninstall of a version.
    /// </summary>
    public static class SWX
    {
        /// <summary>SOLIDWORKS release (year) to install for, -1 when none is chosen.</summary>
        public static int SWVersionToInstallFor { get; set; } = -1;

        public static string VersionToUninstall { get; set; } = "";

        public static List<string> VersionsToUninstall { get; set; } = new List<string>();

        public static string SelectedVersion { get; set; }

        public static int LastSelectedSWVersion { get; set; } = -1;

        public static bool ReloadVersions { get; set; }

        public static string Version { get; set; } = "";

        /// <summary>A version was given on the command line: select it without asking.</summary>
        public static bool JumpToVersion { get; set; }

        public static string ManualProfilePath { get; set; } = "";

        public static bool OverwriteProfileData { get; set; } = true;

        public static string InstallPath { get; set; } = "";

        public static string LicServHost { get; set; } = "";

        public static string LicServPort { get; set; } = "";

        /// <summary>Folder the update check of the add-in reads (set by the /swdevcopy run).</summary>
        public static string CheckUpdatePath { get; set; } = "";

        private static readonly Regex SWKeyName = new Regex(@"^SOLIDWORKS (\d{4})$", RegexOptions.IgnoreCase);

        /// <summary>
        /// Installed SOLIDWORKS releases (year, install folder) from HKLM\SOFTWARE\SolidWorks.
        /// </summary>
        public static List<Tuple<int, string>> InstalledSWVersions
        {
            get
            {
                var versions = new List<Tuple<int, string>>();
                try
                {
                    using (RegistryKey sw = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(@"SOFTWARE\SolidWorks"))
                    {
                        if (sw == null) return versions;
                        foreach (string name in sw.GetSubKeyNames())
                        {
                            Match match = SWKeyName.Match(name);
                            if (!match.Success) continue;
                            string folder = sw.OpenSubKey(name + @"\Setup")?.GetValue("SolidWorks Folder")?.ToString() ?? "";
                            versions.Add(Tuple.Create(int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture), folder));
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.SWError(e);
                }
                return versions.OrderBy(v => v.Item1).ToList();
            }
        }

        /// <summary>SOLIDWORKS is installed; with one release, that is the release to install for.</summary>
        public static bool Exists()
        {
            List<Tuple<int, string>> versions = InstalledSWVersions;
            if (versions.Count == 1) SWVersionToInstallFor = versions[0].Item1;
            return versions.Count > 0;
        }

        /// <summary>SSP versions installed for the chosen SOLIDWORKS release (or for every release).</summary>
        public static List<string> GetInstalledVersions(bool allSWVersions)
        {
            if (!allSWVersions) return GetInstalledVersions(SWVersionToInstallFor, false);
            return InstalledSWVersions.SelectMany(v => GetInstalledVersions(v.Item1, false)).Distinct().ToList();
        }

        public static List<string> GetInstalledVersions(int swVersion, bool allSWVersions)
        {
            if (allSWVersions) return GetInstalledVersions(true);
            return SWXRegistry.GetVersionKeys(SWXRegistry.RegistrySWRootPath, swVersion);
        }

        public static int GetInstalledVersionsCount() => GetInstalledVersions(false).Count;

        public static string GetInstallPathForVersion(string version) => GetInstallPathForVersion(SWVersionToInstallFor, version);

        public static string GetInstallPathForVersion(int swVersion, string version) =>
            ReadValueFromRegistry(string.Format(CultureInfo.InvariantCulture, SWXRegistry.RegFolderPathTemplate, swVersion, version), "installPath", false) ?? "";

        public static string GetProfilePathForSSPVersion(string version) =>
            string.IsNullOrEmpty(version) ? "" :
            ReadValueFromRegistry(string.Format(CultureInfo.InvariantCulture, SWXRegistry.RegFolderPathTemplate, SWVersionToInstallFor, version), "profilePath", false) ?? "";

        /// <summary>The SSP version installed in a folder for the chosen release, "" when none.</summary>
        public static string GetVersionFromInstallPath(string path) =>
            SWXRegistry.GetVersionFromInstallPath(SWXRegistry.RegistrySWRootPath, SWVersionToInstallFor, path);

        /// <summary>The version another installation occupies the folder with, "" when it is free.</summary>
        public static string CheckPathForExistingInstall(string path) => GetVersionFromInstallPath(path);

        /// <summary>SSP versions the package zip beside the installer holds for a SOLIDWORKS release.</summary>
        public static List<string> GetAvailableVersions(int forSWVersion) =>
            SWXZip.GetVersionsInZip(LangStuff.GetVarValue("SW SSP Zip Name"), forSWVersion);

        public static bool SWProcessRunning() =>
            Process.GetProcessesByName("SLDWORKS").Any();

        /// <summary>
        /// Installs SSP version Version for SWVersionToInstallFor into InstallPath: unpacks it, records
        /// it in the registry (program key, uninstall entry, licence server), reporting to the form.
        /// Returns at the setup copy and unpacking, which run in the background: the page disables its
        /// buttons, SetSWProgress(100) then enables Finish; a failure is shown as an error message.
        /// </summary>
        public static async void InstallSSPForSW()
        {
            try
            {
                KLForm.SetSWProgress(10, "");
                await Task.Yield(); // returns to the page even when the work below is done at its await
                InstallPath = await Task.Run(() =>
                {
                    SWXZip.ExtractSWSSPCabPublicFolderFile();
                    return SWXZip.UnpackVersion(LangStuff.GetVarValue("SW SSP Zip Name"), Version, InstallPath, IsFreshInst);
                });
                KLForm.SetSWProgress(50, "");
                SWXRegistry.WriteRegistry();
                SWXRegistry.WriteLicServerToRegistry();
                Log.InstallLog(string.Format(CultureInfo.InvariantCulture, "SSP {0} for SOLIDWORKS {1} installed in {2}", Version, SWVersionToInstallFor, InstallPath));
                KLForm.SetSWProgress(100, "");
            }
            catch (Exception e)
            {
                Log.SWError(e);
                Log.InstallLog("FAILED: SSP install. " + e.Message);
                MessageBox.Show("Error: \n\r" + e.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Removes VersionToUninstall (or each of VersionsToUninstall) of SWVersionToInstallFor:
        /// folder, program key and uninstall entry.
        /// </summary>
        public static void UninstallSSPForSW()
        {
            var versions = VersionsToUninstall.Count > 0 ? VersionsToUninstall.ToList() : new List<string> { VersionToUninstall };
            KLForm.SetSWSSPUninstallProgress(10, "");
            KillSchrbdlgAndProfileManagerProcesses(); // they hold the install folders
            foreach (string version in versions)
            {
                try
                {
                    string path = GetInstallPathForVersion(version);
                    SWXRegistry.DeleteVersion(SWXRegistry.RegistrySWRootPath, SWXRegistry.UninstallKeyTemplate, version);
                    if (!string.IsNullOrEmpty(path) && Directory.Exists(path)) Directory.Delete(path, true);
                    Log.InstallLog(string.Format(CultureInfo.InvariantCulture, "SSP {0} for SOLIDWORKS {1} uninstalled ({2})", version, SWVersionToInstallFor, path));
                }
                catch (Exception e)
                {
                    Log.SWError(e);
                }
            }
            VersionsToUninstall.Clear();
            KLForm.SetSWSSPUninstallProgress(100, "");
        }

        /// <summary>
        /// After the install: logs when the DStV Assistant is installed for the same release too, then
        /// closes the wizard.
        /// </summary>
        public static void CheckForInstalledDSTVVersion()
        {
            if (Dstv.GetInstalledVersions(SWVersionToInstallFor).Count > 0)
            {
                Log.InstallLog("The DStV Assistant is installed for SOLIDWORKS " + SWX.SWVersionToInstallFor + " too.");
            }
            KLForm.directClose = true;
            SoftClose();
        }
    }
}
