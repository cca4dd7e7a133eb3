/*
 * Reads and writes the keys under HKLM that record SSP for SOLIDWORKS installations. Program keys
 * sit below RegistrySWRootPath as "SW {release}\{version}" and carry installPath and sometimes
 * profilePath; uninstall entries sit below the WOW6432Node Uninstall key as
 * "Kl_SW{release}SSP{version}". GetVersionKeys lists and sorts the version keys of a release.
 * GetVersionFromInstallPath maps a folder back to its version key, which the overwrite cleanup
 * uses. WriteRegistry, DeleteVersion and the overwrite cleanup all act on
 * SWX.SWVersionToInstallFor, so that release must be set before they are called. Several methods
 * take the root as a parameter, so other roots with the same "SW {release}\{version}" layout can
 * use them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Win32;

namespace VeltaRio
{
    using static VeltaRio;

    /// <summary>
    /// Registry entries of the SSP for SOLIDWORKS installations: program keys per SOLIDWORKS
    /// release and version, uninstall entries and the licence server.
    /// </summary>
    internal static class SWXRegistry
    {
        /// <summary>
        /// The trailing backslash lets callers append "SW {release}" directly, as GetVersionKeys
        /// and the templates do; code that needs the key itself has to trim it first.
        /// </summary>
        public const string RegistrySWRootPath = @"SOFTWARE\Zenledex GmbH\AllaRelSW\";

        /// <summary>{0} the SOLIDWORKS release, {1} the SSP version.</summary>
        public const string RegFolderPathTemplate = RegistrySWRootPath + "SW {0}\\{1}";

        /// <summary>
        /// Written and read through the 64-bit view. DeleteVersion strips this prefix from a
        /// formatted UninstallKeyTemplate to get the subkey name relative to this key.
        /// </summary>
        private const string UninstallRootPath = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\";

        /// <summary>{0} the SOLIDWORKS release, {1} the SSP version.</summary>
        public const string UninstallKeyTemplate = UninstallRootPath + "Kl_SW{0}SSP{1}";

        /// <summary>
        /// Opens HKLM in the 64-bit view on every access, so the same keys are reached whether the
        /// process runs as 32-bit or 64-bit.
        /// </summary>
        private static RegistryKey LocalMachine => RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);

        /// <summary>
        /// Registry roots of the installed SOLIDWORKS releases ("SOFTWARE\SolidWorks\SOLIDWORKS 2020\").
        /// </summary>
        public static List<string> RegPaths() =>
            SWX.InstalledSWVersions.Select(v => string.Format(CultureInfo.InvariantCulture, @"SOFTWARE\SolidWorks\SOLIDWORKS {0}\", v.Item1)).ToList();

        /// <summary>Version subkeys below "{root}SW {swVersion}".</summary>
        public static List<string> GetVersionKeys(string root, int swVersion)
        {
            // For example, the AllaRelSW root with release 2020 opens "...\AllaRelSW\SW 2020". A
            // missing key gives null.
            using (RegistryKey key = LocalMachine.OpenSubKey(root + "SW " + swVersion.ToString(CultureInfo.InvariantCulture)))
            {
                // A missing release key yields an empty list rather than null, so callers can loop
                // over the result without checks.
                var versions = key?.GetSubKeyNames().ToList() ?? new List<string>();
                // The order is whatever CustomVersionStringComparer gives on top of the
                // current-culture string comparer. Callers such as GetInstallPaths in the purge
                // take this order as it is.
                versions.Sort(new CustomVersionStringComparer(StringComparer.CurrentCulture));
                return versions;
            }
        }

        /// <summary>The version below "{root}SW {swVersion}" whose installPath is the folder, "" when none.</summary>
        public static string GetVersionFromInstallPath(string root, int swVersion, string path)
        {
            // A null or empty folder matches no version.
            if (string.IsNullOrEmpty(path)) return "";
            // Trailing backslashes are removed on both sides and the comparison ignores case, so
            // "C:\SSP\" and "c:\ssp" both match a stored "C:\SSP".
            string wanted = path.TrimEnd('\\');
            foreach (string version in GetVersionKeys(root, swVersion))
            {
                // A version key without an installPath value reads as null and is skipped.
                string installPath = ReadValueFromRegistry(root + "SW " + swVersion + "\\" + version, "installPath", false);
                if (installPath != null && installPath.TrimEnd('\\').Equals(wanted, StringComparison.OrdinalIgnoreCase))
                    return version;
            }
            // "" means either that no version records this folder or that the release key is
            // missing.
            return "";
        }

        /// <summary>
        /// Deletes the program key of the version the overwritten installation in the folder had, below
        /// the key template's "SW {SWVersionToInstallFor}" (update install).
        /// </summary>
        public static void DeleteOverwrittenVersionFromRegistryProgramFolder(string installPath, string registryPathTemplate)
        {
            try
            {
                // The template is formatted with the release alone, so it may only use {0}, and
                // the result must end in the "SW {release}" key. A template with a {1} placeholder
                // throws a FormatException, which the catch below only logs.
                string swKeyPath = string.Format(CultureInfo.InvariantCulture, registryPathTemplate, SWX.SWVersionToInstallFor);
                // The root is everything before the last "SW ", so "...\AllaRelSW\SW 2021" gives
                // "...\AllaRelSW\". Without "SW " LastIndexOf returns -1, Substring throws, and
                // the catch logs it.
                string root = swKeyPath.Substring(0, swKeyPath.LastIndexOf("SW ", StringComparison.Ordinal));
                string version = GetVersionFromInstallPath(root, SWX.SWVersionToInstallFor, installPath);
                // No version key records this folder, so nothing is deleted and nothing is logged.
                if (string.IsNullOrEmpty(version)) return;
                // Opened writable because DeleteSubKeyTree needs write access to the parent key.
                using (RegistryKey key = LocalMachine.OpenSubKey(swKeyPath, true))
                {
                    // With false, a version key that has already gone raises no error.
                    key?.DeleteSubKeyTree(version, false);
                }
                Log.InstallLog("Registry key " + swKeyPath + "\\" + version + " deleted");
            }
            catch (Exception e)
            {
                // Every failure here is only logged, and the caller carries on.
                Log.SWError(e);
            }
        }

        /// <summary>
        /// Writes program key (installPath, profilePath) and uninstall entry of SWX.Version for
        /// SWX.SWVersionToInstallFor.
        /// </summary>
        public static void WriteRegistry()
        {
            // On an update, the overwritten version's program key and uninstall entry are removed
            // first, so the release does not list both the old and the new version. IsUpdateInst
            // and VersionToOverwrite come from the static VeltaRio import.
            if (IsUpdateInst && !string.IsNullOrEmpty(VersionToOverwrite))
            {
                DeleteVersion(RegistrySWRootPath, UninstallKeyTemplate, VersionToOverwrite);
            }
            string version = SWX.Version;
            // For example, release 2021 and version "3.2" give "...\AllaRelSW\SW 2021\3.2".
            string regPath = string.Format(CultureInfo.InvariantCulture, RegFolderPathTemplate, SWX.SWVersionToInstallFor, version);
            WriteValueToRegistry(regPath, "installPath", SWX.InstallPath, false, true);
            // profilePath is written only when a manual profile path was given.
            if (!string.IsNullOrEmpty(SWX.ManualProfilePath))
                WriteValueToRegistry(regPath, "profilePath", SWX.ManualProfilePath, false, true);

            // For example, release 2021 and version "3.2" give "...\Uninstall\Kl_SW2021SSP3.2".
            string uninstallPath = string.Format(CultureInfo.InvariantCulture, UninstallKeyTemplate, SWX.SWVersionToInstallFor, version);
            string publicFolder = SWXZip.PublicFolderPath;
            // The language-file var is a format string that takes the release and the version. The
            // result becomes the argument part of the UninstallString below.
            string uninstallParam = string.Format(CultureInfo.InvariantCulture, LangStuff.GetVarValue("UninstallSWSSPParameter"), SWX.SWVersionToInstallFor, version);
            WriteValueToRegistry(uninstallPath, "Publisher", "Zenledex GmbH", false);
            WriteValueToRegistry(uninstallPath, "DisplayVersion", version, false);
            WriteValueToRegistry(uninstallPath, "DisplayName", "SSP " + version + " for SOLIDWORKS " + SWX.SWVersionToInstallFor, false);
            WriteValueToRegistry(uninstallPath, "DisplayIcon", System.IO.Path.Combine(publicFolder, "Resources") + @"\ICN_SSP4SWX.ico", false);
            // PublicFolderPath ends with a backslash, so plain concatenation with the installer
            // file name gives the installer copy's path. The parameter string follows after a
            // space.
            WriteValueToRegistry(uninstallPath, "UninstallString", publicFolder + LangStuff.GetVarValue("Installer Datei") + " " + uninstallParam, false);
            WriteValueToRegistry(uninstallPath, "InstallLocation", SWX.InstallPath, false);
            // The size of the install folder is written as an invariant-culture number string.
            WriteValueToRegistry(uninstallPath, "EstimatedSize", GetFolderSize(SWX.InstallPath).ToString(CultureInfo.InvariantCulture), true);
        }

        /// <summary>Deletes program key and uninstall entry of a version of SWX.SWVersionToInstallFor.</summary>
        public static void DeleteVersion(string root, string uninstallKeyTemplate, string version)
        {
            // Opens "{root}SW {release}" writable. When the key is missing, the null check skips
            // the deletion.
            using (RegistryKey key = LocalMachine.OpenSubKey(root + "SW " + SWX.SWVersionToInstallFor.ToString(CultureInfo.InvariantCulture), true))
            {
                key?.DeleteSubKeyTree(version, false);
            }
            // The template must start with UninstallRootPath, because the Substring below cuts
            // exactly that many characters to get the name relative to the opened Uninstall key.
            string uninstallKey = string.Format(CultureInfo.InvariantCulture, uninstallKeyTemplate, SWX.SWVersionToInstallFor, version);
            using (RegistryKey key = LocalMachine.OpenSubKey(UninstallRootPath, true))
            {
                key?.DeleteSubKeyTree(uninstallKey.Substring(UninstallRootPath.Length), false);
            }
        }

        /// <summary>Writes the licence server (SWX.LicServHost/Port) to the AllaRelSW key.</summary>
        public static void WriteLicServerToRegistry()
        {
            // Host and port are both required. If either is missing, an error goes to both logs
            // and nothing is written.
            if (string.IsNullOrEmpty(SWX.LicServHost) || string.IsNullOrEmpty(SWX.LicServPort))
            {
                Log.SWError("License Server Host and/or Port is empty.");
                Log.InstallLog("ERROR: License Server Host and/or Port is empty.");
                return;
            }
            // The value names come from the language file's vars, and the values sit directly at
            // the AllaRelSW root, not under a release.
            WriteValueToRegistry(RegistrySWRootPath, LangStuff.GetVarValue("Server Regname"), SWX.LicServHost, false, true, true, true);
            WriteValueToRegistry(RegistrySWRootPath, LangStuff.GetVarValue("Port Name"), SWX.LicServPort, false, true, true, true);
        }

        /// <summary>Deletes every uninstall entry of an SSP or DStV for SOLIDWORKS installation (Kl_SW*).</summary>
        public static void DeleteAllUninstallKeysFromRegistry()
        {
            try
            {
                // The prefix "Kl_SW" covers every release and version written through
                // UninstallKeyTemplate.
                using (RegistryKey key = LocalMachine.OpenSubKey(UninstallRootPath, true))
                {
                    // No Uninstall key means there is nothing to delete.
                    if (key == null) return;
                    // GetSubKeyNames returns an array, so deleting subkeys inside the loop does
                    // not disturb the enumeration. The prefix match ignores case.
                    foreach (string name in key.GetSubKeyNames().Where(n => n.StartsWith("Kl_SW", StringComparison.OrdinalIgnoreCase)))
                        key.DeleteSubKeyTree(name, false);
                }
            }
            catch (Exception e)
            {
                // Failures are only logged. Keys deleted before the failure stay deleted.
                Log.SWError(e);
            }
        }

        /// <summary>Install folder of the active SSP version of a release ("" none active).</summary>
        public static string GetActiveVersionPath(int swVersion) =>
            ReadValueFromRegistry(RegistrySWRootPath + "SW " + swVersion.ToString(CultureInfo.InvariantCulture), "activePath", false) ?? "";

        /// <summary>
        /// activePath holds one value per release key. Writing "" (as deactivating all versions
        /// does) leaves no active version, and GetActiveVersionPath then returns "".
        /// </summary>
        public static void SetActiveVersionPath(int swVersion, string path) =>
            WriteValueToRegistry(RegistrySWRootPath + "SW " + swVersion.ToString(CultureInfo.InvariantCulture), "activePath", path, false, true);
    }
}
