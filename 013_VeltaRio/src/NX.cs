using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace VeltaRio
{
    using static VeltaRio;

    /// <summary>
    /// State and steps of the SSP for NX installation: the chosen NX and SSP versions, paths and
    /// licence server, and install, language copy and uninstall of a version.
    /// </summary>
    public static class NX
    {
        public static string NXVersion { get; set; } = "";

        /// <summary>Text before the first '.' of NXVersion, e.g. "1899" of "1899.0".</summary>
        public static string NXVersionMajor { get; set; } = "";

        /// <summary>Text before the first '.' of an NX release; a release without one, e.g. "2206", is its own major.</summary>
        public static string GetMajorVersion(string version) => version.Contains(".") ? version.Substring(0, version.IndexOf(".", StringComparison.Ordinal)) : version;

        public static string SSPVersion { get; set; } = "";

        public static string SSPInstallPath { get; set; } = "";

        /// <summary>Version chosen on the version page (or by a command line switch).</summary>
        public static string SelectedVersion { get; set; }

        public static string SSPPublicFolderPath { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Zenledex", "Kl_SSP") + @"\";

        public static string VersionToOverwriteSSPIn { get; set; } = "";

        public static string VersionToUninstallSSPFrom { get; set; } = "";

        public static string SSPVersionToUninstall { get; set; } = "";

        /// <summary>SSP version with the "_n" suffix of a fresh install beside an existing one.</summary>
        public static string FreshInstSSPVersion { get; set; } = "";

        public static string CustomProfilePath { get; set; } = "";

        public static string SSPLicServHost { get; set; } = "";

        public static string SSPLicServPort { get; set; } = "";

        public static bool OverwriteProfileDir { get; set; } = true;

        public static bool UninstallMultipleVersions { get; set; }

        public static List<string> SSPVersionsToUninstall { get; set; } = new List<string>();

        public static List<string> NXVersionsToUninstallFrom { get; set; } = new List<string>();

        /// <summary>
        /// Info file the getNXInfo tool writes from inside NX (UGII_* variables of the running NX).
        /// </summary>
        public static string AllaRelInfoFile => Path.Combine(Path.GetTempPath(), "AllaRelNXInfo.txt");

        /// <summary>The installed SSP version as a version number ("0.0" when none is chosen).</summary>
        public static string VersionString
        {
            get
            {
                string version = (SSPVersion ?? "").Split('_')[0];
                return Version.TryParse(version, out _) ? version : "0.0";
            }
        }

        /// <summary>
        /// Profile folder recorded for an SSP version of the current NX version, "" when none.
        /// </summary>
        public static string GetProfilePathForSSPVersion(string version)
        {
            if (string.IsNullOrEmpty(version)) return "";
            string regPath = string.Format(CultureInfo.InvariantCulture, NXRegistry.sspRegFolderPathTemplate, NXVersion, version);
            return ReadValueFromRegistry(regPath, "profilePath", false) ?? "";
        }

        /// <summary>
        /// Writes the licence server as "port@host" into the SSP data folder, where NX reads it.
        /// </summary>
        public static void WriteLicserverToDataPath()
        {
            try
            {
                string dataPath = Path.Combine(SSPInstallPath, "data");
                Directory.CreateDirectory(dataPath);
                File.WriteAllText(Path.Combine(dataPath, "licserver.txt"), SSPLicServPort + "@" + SSPLicServHost);
                Log.InstallLog("Licence server '" + SSPLicServPort + "@" + SSPLicServHost + "' written to " + dataPath);
            }
            catch (Exception e)
            {
                Log.NXError(e);
            }
        }

        /// <summary>
        /// Languages of the SSP (folders below "lang" of the install path), German first.
        /// </summary>
        public static List<string> GetSSPLangs()
        {
            string langPath = Path.Combine(SSPInstallPath ?? "", "lang");
            var langs = Directory.Exists(langPath)
                ? Directory.GetDirectories(langPath).Select(Path.GetFileName).ToList()
                : new List<string> { "german", "english" };
            return langs.OrderBy(l => l.Equals("german", StringComparison.OrdinalIgnoreCase) ? 0 : 1).ThenBy(l => l).ToList();
        }

        /// <summary>
        /// SSP versions the package zip beside the installer holds (its top-level folders); with an NX
        /// major, only those with a folder for it ("NX{major}", as NXZip unpacks) or with no NX folders at all.
        /// </summary>
        public static List<string> GetAvailableSSPVersions(string forNXMajor = null) =>
            SWXZip.GetVersionsInZip(LangStuff.GetVarValue("SSP Zip Name"), "NX", forNXMajor, Log.NXError);

        /// <summary>
        /// The SSP version installed in the given folder, "" when the folder holds none.
        /// </summary>
        public static string CheckPathForExistingSSPInstall(string path)
        {
            if (string.IsNullOrEmpty(path)) return "";
            return NXRegistry.GetSSPVersionFromInstallPath(path) ?? "";
        }

        /// <summary>
        /// Name of a running NX process (ugraf), "" when NX is not running.
        /// </summary>
        public static string NXProcessRunning()
        {
            foreach (string name in new[] { "ugraf", "nx", "ugs_router" })
            {
                Process process = Process.GetProcessesByName(name).FirstOrDefault();
                if (process != null) return process.ProcessName;
            }
            return "";
        }

        /// <summary>
        /// Copies the language files of the chosen SSP language (lang\{language}) into the install folder.
        /// </summary>
        public static void CopySSPLangFiles(bool overwrite)
        {
            try
            {
                string lang = NXEnv.SSPLang;
                if (string.IsNullOrEmpty(lang)) return;
                var source = new DirectoryInfo(Path.Combine(SSPInstallPath, "lang", lang));
                if (!source.Exists) return;
                CopyFilesRecursively(source, new DirectoryInfo(SSPInstallPath), overwrite);
                Log.InstallLog("Language files '" + lang + "' copied to " + SSPInstallPath);
            }
            catch (Exception e)
            {
                Log.NXError(e);
            }
        }

        /// <summary>
        /// Installs the chosen SSP version: unpacks it, writes registry, uninstall entry, environment,
        /// languages, reuse library entry and licence server, reporting to the form's progress bar.
        /// Returns at the setup copy, which runs in the background: the page disables its buttons,
        /// SetSSPProgress(100) then enables Finish; a failure is shown as an error message.
        /// </summary>
        public static async void InstallSSP()
        {
            try
            {
                KLForm.SetSSPProgress(10, "");
                await Task.Yield(); // returns to the page even when the work below is done at its await
                await Task.Run(() =>
                {
                    NXZip.ExtractSSPCabPublicFolderFile();
                    // the copy leaves creating its target folder to its caller
                    Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Zenledex", "Kl_SSP"));
                    NXZip.CopyZIPFileToPublicFolder();
                });
                if (!NXZip.SSPUnpackZip()) return; // the failure has been shown; Finish stays off
                KLForm.SetSSPProgress(50, "");
                NXRegistry.SSPWriteRegistry();
                NXRegistry.SSPWriteUninstallRegistry();
                KLForm.SetSSPProgress(70, "");
                NXEnv.WriteEnvVars(true);
                CopySSPLangFiles(true);
                if (!string.IsNullOrEmpty(NXReuse.PathToReuseLibFile))
                {
                    NXReuse.AddMissingReuseLineToReuseFile();
                    NXReuse.AddValueToReuseLibFile("SSP " + SSPVersion, string.IsNullOrEmpty(CustomProfilePath) ? SSPInstallPath : CustomProfilePath);
                    NXRegistry.WriteReuseLibFilePathToRegistry();
                }
                WriteLicserverToDataPath();
                Log.InstallLog(string.Format(CultureInfo.InvariantCulture, "SSP {0} for NX {1} installed in {2}", SSPVersion, NXVersion, SSPInstallPath));
                KLForm.SetSSPProgress(100, "");
            }
            catch (Exception e)
            {
                Log.NXError(e);
                Log.InstallLog("FAILED: SSP install. " + e.Message);
                MessageBox.Show("Error: \n\r" + e.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Uninstalls SSPVersionToUninstall from NX VersionToUninstallSSPFrom: folder, registry keys,
        /// uninstall entry, environment variables and reuse library entry.
        /// </summary>
        public static void UninstallSSP()
        {
            KLForm.SetSSPUninstallCaption(LangStuff.GetText(171));
            KLForm.SetSSPUninstallProgress(10, "");
            UninstallOneSSP(VersionToUninstallSSPFrom, SSPVersionToUninstall);
            KLForm.SetSSPUninstallProgress(100, "");
        }

        /// <summary>
        /// Uninstalls each SSPVersionsToUninstall[i] from NXVersionsToUninstallFrom[i].
        /// </summary>
        public static void UninstallMultipleSSPNX()
        {
            KLForm.SetSSPUninstallCaption(LangStuff.GetText(171));
            for (int i = 0; i < SSPVersionsToUninstall.Count && i < NXVersionsToUninstallFrom.Count; i++)
            {
                KLForm.SetSSPUninstallProgress(Math.Min(99, 10 + i * 80 / SSPVersionsToUninstall.Count), "");
                UninstallOneSSP(NXVersionsToUninstallFrom[i], SSPVersionsToUninstall[i]);
            }
            KLForm.SetSSPUninstallProgress(100, "");
        }

        private static void UninstallOneSSP(string nxVersion, string sspVersion)
        {
            try
            {
                VersionToUninstallSSPFrom = nxVersion;
                SSPVersionToUninstall = sspVersion;
                NXVersion = nxVersion;
                NXVersionMajor = GetMajorVersion(nxVersion);
                string installPath = NXRegistry.GetSSPInstallPathForVersion(sspVersion);
                string regSSPPath = string.Format(CultureInfo.InvariantCulture, NXRegistry.sspRegFolderPathTemplate, nxVersion, sspVersion);

                // the environment points at the removed version: take the SSP variables out of the env file
                string activePath = NXEnv.GetEnvVarForNXVersion(nxVersion, "KL_NX_APPLICATION_PATH");
                if (!string.IsNullOrEmpty(installPath) && !string.IsNullOrEmpty(activePath) &&
                    activePath.TrimEnd('\\').Equals(installPath.TrimEnd('\\'), StringComparison.OrdinalIgnoreCase))
                {
                    NXEnv.DeleteAllEnvVarsFromEnvFile(nxVersion);
                }

                // the reuse entry as the install wrote it, into the file recorded for the NX version
                NXReuse.PathToReuseLibFile = NXRegistry.GetReuseLibFilePathFromRegistry();
                string profilePath = GetProfilePathForSSPVersion(sspVersion);
                NXReuse.DelValueFromReuseLibFile("SSP " + sspVersion, profilePath == "" ? installPath : profilePath);
                NXRegistry.DeleteSSPUninstallKeysFromRegistry();
                NXRegistry.DeleteSSPProgramKeyFromRegistry(regSSPPath, false);
                if (!string.IsNullOrEmpty(installPath) && Directory.Exists(installPath))
                {
                    KillSchrbdlgAndProfileManagerProcesses(); // they hold the install folders
                    Directory.Delete(installPath, true);
                }
                Log.InstallLog(string.Format(CultureInfo.InvariantCulture, "SSP {0} for NX {1} uninstalled ({2})", sspVersion, nxVersion, installPath));
            }
            catch (Exception e)
            {
                Log.NXError(e);
                Log.InstallLog("FAILED: SSP uninstall. " + e.Message);
            }
        }
    }
}
