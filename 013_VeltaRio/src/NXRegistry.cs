/*
 * Reads and writes the HKEY_LOCAL_MACHINE registry entries that record NX installations and the
 * SSP packages installed into them. Discovery methods list NX version keys from the 64- and 32-bit
 * views and SSP subkeys under the AllaRelNX key, matching SSP keys by their installPath value.
 * Install methods write installPath, profilePath, license server and port values and an Add/Remove
 * Programs uninstall entry, adding _1, _2 and so on when a key name is already taken. Most methods
 * take their inputs from static state on NX and VeltaRio rather than from parameters, and some
 * write results back there, so callers must set NX.NXVersion, NX.SSPVersion and NX.SSPInstallPath
 * first. Most registry failures are caught and logged, leaving null, an empty list or the keys
 * unchanged.
 */
namespace VeltaRio
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using Microsoft.Win32;
    using System.Text.RegularExpressions;
    using System.Linq;

    /// <summary>
    /// All members are static. NXSeriesFoundInRegistry is the class's only mutable state; every
    /// other field is a constant path or value.
    /// </summary>
    public static class NXRegistry
    {
        /// <summary>
        /// Shared result buffer of RegistryPathExistsNewSeries, holding entries such as "2206.0".
        /// Each call to that method clears it, so a caller must copy the entries before the next
        /// call.
        /// </summary>
        public static List<string> NXSeriesFoundInRegistry = new List<string>();

        /// <summary>
        /// Exposed only through the RegistryPath property below.
        /// </summary>
        private const string registryPath = "\\SOFTWARE\\WOW6432Node";
        /// <summary>
        /// Keeps a leading backslash; GetInstalledNXVersions strips it before opening the key,
        /// because OpenSubKey expects a path relative to the hive.
        /// </summary>
        private const string registryNXPath = @"\SOFTWARE\Unigraphics Solutions\NX";
        private const string registryNX1847Path = @"\SOFTWARE\Siemens\NX";
        /// <summary>
        /// The trailing space belongs to the key prefix. RegistryPathExistsNewSeries searches only
        /// the parent key, cut off at the last backslash.
        /// </summary>
        public const string registryNXNewSeriesPath = @"\SOFTWARE\Siemens\NX "; //NX 2006
        public const string registrySSPPath = @"SOFTWARE\Zenledex GmbH\AllaRelNX";
        /// <summary>
        /// {0} is an NX version, so "1899" gives the key "...\AllaRelNX\NX 1899"; the reuse methods
        /// below read and write there.
        /// </summary>
        public const string registryNXVersionPath = @"SOFTWARE\Zenledex GmbH\AllaRelNX\NX {0}";
        /// <summary>
        /// {0} is the NX version and {1} the SSP version, e.g. "1899" and "7.0" give "...\NX
        /// 1899\SSP 7.0". SSPWriteRegistry may add a "_n" suffix to the last segment.
        /// </summary>
        public const string sspRegFolderPathTemplate = @"SOFTWARE\Zenledex GmbH\AllaRelNX\NX {0}\SSP {1}";
        /// <summary>
        /// The path names WOW6432Node explicitly, so opening it in the 64-bit view reaches the
        /// 32-bit uninstall area. {0} is the NX major version and {1} the SSP version with its dots
        /// removed.
        /// </summary>
        private const string installedProgramsSSPRegistryPath = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\Kl_NX{0}SSP{1}";
        /// <summary>
        /// Written as a string value, not a number, by SSPWriteRegistry.
        /// </summary>
        private const string RegistryConnPort = "32323";


        public static string GetReuseLibFilePathFromRegistry()
        {
            // Reads the "reuse" value from the key for the current NX.NXVersion, so NX.NXVersion
            // must be set before this call.
            string registryNXVersionPathLocal = string.Format(registryNXVersionPath, NX.NXVersion);
            return VeltaRio.ReadValueFromRegistry(registryNXVersionPathLocal, "reuse", false);
        }
        public static void WriteReuseLibFilePathToRegistry()
        {
            string registryNXVersionPathLocal = string.Format(registryNXVersionPath, NX.NXVersion);
            // Stores NXReuse.PathToReuseLibFile under the same key that
            // GetReuseLibFilePathFromRegistry reads, so the two methods stay paired.
            VeltaRio.WriteValueToRegistry(registryNXVersionPathLocal, "reuse", NXReuse.PathToReuseLibFile, false, false);
        }

        public static string SSPRegFolderPathTemplate { get { return sspRegFolderPathTemplate; } }
        public static string RegistryPath { get { return registryPath; } }


        /// <summary>
        /// Sucht im Registry unter \SOFTWARE\Siemens\NX nach Unterschlüsseln, die dem Pattern NX 2008 entsprechen
        /// </summary>
        /// <param name="reg64">Falls true, wird in der 64-Bit-Ansicht der Registry gesucht, sonst in der Standardansicht.
        /// Falls zutreffend, werden alle gefundenen Installationen der NX-Serie in der Liste "NXSeriesFoundInRegistery entsprechend aufgelistet.</param>
        /// <returns>Liefert true, falls Einträge vorhanden sind.</returns>
        public static bool RegistryPathExistsNewSeries(bool reg64 = true)
        {
            // Trace: "\SOFTWARE\Siemens\NX " is cut at its last backslash, which gives
            // "\SOFTWARE\Siemens"; the leading backslash is removed below, leaving
            // "SOFTWARE\Siemens".
            string regPath = NXRegistry.registryNXNewSeriesPath;
            string newStartRegSearch = regPath.Substring(0, regPath.LastIndexOf(@"\"));

            // Clearing first means the list holds only this call's matches, even when the method
            // returns false early.
            NXSeriesFoundInRegistry.Clear();

            // With the current constant the cut path never ends in a backslash, so this branch
            // does not run.
            if (newStartRegSearch.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
            {
                newStartRegSearch = newStartRegSearch.Substring(0, regPath.Length - 1);
            }
            if (newStartRegSearch.StartsWith(@"\", StringComparison.OrdinalIgnoreCase))
            {
                newStartRegSearch = newStartRegSearch.Remove(0, 1);
            }

            // true opens the 64-bit view explicitly; false uses Registry.LocalMachine, which
            // follows the view of the running process.
            if (reg64)
            {
                var view32 = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64);
                var subkeyArr = view32.OpenSubKey(newStartRegSearch)?.GetSubKeyNames();

                if (subkeyArr == null || subkeyArr.Length == 0)
                {
                    return false;
                }
                else
                {
                    foreach (var regKey in subkeyArr)
                    {
                        // The pattern is not anchored, so it matches "NX " plus four digits
                        // anywhere in the subkey name.
                        if (Regex.IsMatch(regKey, @"NX \d{4}"))
                        {
                            // Drops the first three characters and appends ".0", so "NX 2206"
                            // becomes "2206.0", the same form as the "1847.0" entry in
                            // GetInstalledNXVersions.
                            NXSeriesFoundInRegistry.Add(regKey.Substring("NX ".Length) + ".0");
                        }
                    }

                    return NXSeriesFoundInRegistry.Count > 0;
                }
            }
            else
            {
                // The default-view branch follows the same filter and result rules as the 64-bit
                // branch above.
                var subkeyNewStartRegSearch = Registry.LocalMachine.OpenSubKey(newStartRegSearch);
                if (subkeyNewStartRegSearch == null || subkeyNewStartRegSearch.GetSubKeyNames().Length == 0)
                {
                    return false;
                }
                else
                {
                    var subkeyArr = subkeyNewStartRegSearch.GetSubKeyNames();

                    foreach (var regKey in subkeyArr)
                    {
                        if (Regex.IsMatch(regKey, @"NX \d{4}"))
                        {
                            NXSeriesFoundInRegistry.Add(regKey.Substring("NX ".Length) + ".0");
                        }
                    }

                    return NXSeriesFoundInRegistry.Count > 0;
                }
            }
        }


        /// <summary>
        /// Sucht im Registry nach SSP-Install Keys im HKEY_LOCAL_MACHINE\SOFTWARE\Zenledex GmbH\AllaRelNX Pfad.
        /// Im Unterordner NXXXX wird nach SSPXXXX geschaut.
        /// Setzt NX.VersionToOverwriteSSPIn mit dem Wert der NX-Ordner.
        /// </summary>
        /// <param name="sspInstallPath">Der Pfad der zu überschreibenden Version.</param>
        private static void GetNXVersionToOverwriteSSPIn(string sspInstallPath)
        {
            // Both sides of the later comparison get a trailing backslash and invariant lower
            // case, so "C:\SSP" and "c:\ssp\" count as the same path.
            string ssplocalExtendPath = sspInstallPath;

            if (!ssplocalExtendPath.EndsWith(@"\", StringComparison.OrdinalIgnoreCase)) ssplocalExtendPath += @"\";
            ssplocalExtendPath = ssplocalExtendPath.ToLower(CultureInfo.InvariantCulture);

            bool endPathFound = false;

            try
            {
                // Only the 64-bit view is searched. A missing AllaRelNX key makes OpenSubKey
                // return null, the next call throws, and the catch leaves VersionToOverwriteSSPIn
                // unchanged.
                var view32 = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64);
                using (var keyNXVersions = view32.OpenSubKey(registrySSPPath))
                {
                    if (keyNXVersions.GetSubKeyNames().Length != 0)
                    {
                        foreach (var regKey1 in keyNXVersions.GetSubKeyNames())
                        {
                            // regKey1 is an NX folder name such as "NX 1899"; each of its SSP
                            // subkeys is checked in turn.
                            using (var keySSPVersions = view32.OpenSubKey(@"SOFTWARE\Zenledex GmbH\AllaRelNX\" + regKey1 + @"\", true))
                            {
                                if (keySSPVersions.GetSubKeyNames().Length != 0)
                                {
                                    foreach (var regKey2 in keySSPVersions.GetSubKeyNames())
                                    {
                                        using (var kl_AllaRelSSPKey = view32.OpenSubKey(@"SOFTWARE\Zenledex GmbH\AllaRelNX\" + regKey1 + @"\" + regKey2))
                                        {
                                            if (kl_AllaRelSSPKey.GetValueNames().Length != 0)
                                            {
                                                // A key that has values but no installPath throws
                                                // here, and the catch below ends the whole search.
                                                string sspFromRegistryPath = kl_AllaRelSSPKey.GetValue("installPath").ToString();

                                                if (!sspFromRegistryPath.EndsWith(@"\", StringComparison.OrdinalIgnoreCase)) sspFromRegistryPath += @"\";
                                                sspFromRegistryPath = sspFromRegistryPath.ToLower(CultureInfo.InvariantCulture);

                                                // The flag is not reset per key, so a key without
                                                // any values leaves it as the previous key set it.
                                                if (sspFromRegistryPath.Equals(ssplocalExtendPath))
                                                {
                                                    endPathFound = true;
                                                }
                                                else
                                                {
                                                    endPathFound = false;
                                                }
                                            }
                                        }
                                        // The loop does not stop at a match, so when several SSP
                                        // keys share the path, the last NX folder visited wins.
                                        if (endPathFound)
                                        {
                                            // Removes the "NX " prefix, so "NX 1899" gives "1899".
                                            NX.VersionToOverwriteSSPIn = regKey1.Substring(3);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so the caller sees no failure, only
                // VersionToOverwriteSSPIn left as it was.
                VeltaRio.Log.NXError(ex);
            }
        }


        /// <summary>
        /// Gibt die SSP-Version wieder, die im Registry für den Installationspfad aufgelistet ist.
        /// </summary>
        /// <param name="path">Der Pfad, für den die SSP-Version im Registry gesucht wird.</param>
        /// <returns>Die SSP-Version als string.</returns>
        public static string GetSSPVersionFromInstallPath(string path)
        {
            string localExtendPath = path;

            // Only a trailing backslash is added here. The comparison below is ordinal and
            // case-sensitive, unlike GetNXVersionToOverwriteSSPIn, so "C:\ssp" does not match a
            // stored "C:\SSP".
            if (!localExtendPath.EndsWith(@"\", StringComparison.OrdinalIgnoreCase)) localExtendPath += @"\";

            string SSPInstallPathFormRegistry = string.Empty;

            try
            {
                // Searches every NX folder under AllaRelNX in the 64-bit view and returns at the
                // first SSP key whose installPath matches.
                RegistryKey registryAllaRelPath = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64).OpenSubKey(registrySSPPath);
                if (registryAllaRelPath != null)
                {
                    foreach (string subKey in registryAllaRelPath.GetSubKeyNames())
                    {
                        RegistryKey registryVersionPath = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64).OpenSubKey(@"SOFTWARE\Zenledex GmbH\AllaRelNX\" + subKey);
                        // The NX folder key is not null-checked, unlike the AllaRelNX key and the
                        // SSP key; a failure here goes to the catch, which returns null.
                        foreach (string sspVersionKey in registryVersionPath.GetSubKeyNames())
                        {
                            RegistryKey registryVersionKey = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64).OpenSubKey(@"SOFTWARE\Zenledex GmbH\AllaRelNX\" + subKey + @"\" + sspVersionKey);
                            if (registryVersionKey != null)
                            {
                                // An SSP key without installPath throws here, which ends the
                                // search with null.
                                SSPInstallPathFormRegistry = registryVersionKey.GetValue("installPath").ToString();

                                if (!SSPInstallPathFormRegistry.EndsWith(@"\", StringComparison.OrdinalIgnoreCase)) SSPInstallPathFormRegistry += @"\";

                                if (SSPInstallPathFormRegistry.Equals(localExtendPath))
                                {
                                    // Takes everything after "SSP ", suffix included: "SSP 7.0_1"
                                    // gives start 4 and length 5, so the result is "7.0_1".
                                    int startStr = sspVersionKey.IndexOf("SSP ", StringComparison.OrdinalIgnoreCase) + 4;
                                    int lenghtStr = sspVersionKey.Length - startStr;
                                    string strSSPVersion = sspVersionKey.Substring(startStr, lenghtStr);

                                    return strSSPVersion;
                                }
                            }
                        }
                    }
                }
                // null means no SSP key under any NX folder has this installPath, or the
                // AllaRelNX key is missing.
                return null;
            }
            catch (Exception ex)
            {
                VeltaRio.Log.NXError(ex);
                return null;
            }
        }


        /// <summary>
        /// Fragt im Registry den installPath der version ab. Schaut nur unter der Registry version.
        /// </summary>
        public static string GetSSPInstallPathForVersion(string version)
        {
            // The version must be listed for the current NX.NXVersion first. That list needs
            // installPath to be present, so a version not listed returns null without reading the
            // registry again.
            List<string> installedSSPVersions = GetInstalledSSPVersions();
            bool versionInRegistry = installedSSPVersions.Contains(version);
            if (versionInRegistry)
            {
                string localRegistrySSPPath = registrySSPPath;
                if (localRegistrySSPPath.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
                {
                    localRegistrySSPPath = localRegistrySSPPath.Substring(0, localRegistrySSPPath.Length - 1);
                }
                if (localRegistrySSPPath.StartsWith(@"\", StringComparison.OrdinalIgnoreCase))
                {
                    localRegistrySSPPath = localRegistrySSPPath.Remove(0, 1);
                }

                try
                {
                    if (NX.NXVersion != string.Empty)
                    {
                        // With NX.NXVersion "1899" and version "7.0" this opens "...\AllaRelNX\NX
                        // 1899\SSP 7.0" in the 64-bit view.
                        string regPathForNXSSP = String.Format(CultureInfo.InvariantCulture, NXRegistry.sspRegFolderPathTemplate, NX.NXVersion, version);
                        using (RegistryKey key = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64).OpenSubKey(regPathForNXSSP))
                        {
                            // Returns the raw stored string; no trailing backslash or case
                            // handling is applied here.
                            object outValue = key.GetValue("installPath");

                            if (outValue != null)
                            {
                                return outValue.ToString();
                            }
                            else
                            {
                                // Thrown only to reach the catch below, which logs it and returns
                                // null.
                                throw new Exception(String.Format(CultureInfo.InvariantCulture,
                                    "getSSPInstallPath : Version '{0}' wurde in der Registry nicht gefunden.", version));
                            }
                        }
                    }
                    else
                    {
                        throw new Exception("getSSPInstallPath : Keine NX Version ausgewählt.");
                    }
                }
                catch (Exception ex)
                {
                    VeltaRio.Log.NXError(ex);
                    return null;
                }
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Fragt die installierten SSP Versionen für die gewünschte NX Version ab.
        /// </summary>
        /// <returns>Eine Liste der Versionen ohne die prefixe (ist der Fall bei anderen Methoden) 'SSP ' bzw. 'NX '.
        /// Liefert eine leere Liste bei nicht vorhandensein der gewünschten NX nX Version im Registry.</returns>
        public static List<string> GetInstalledSSPVersions(string forNX)
        {
            string localRegistrySSPPath = registrySSPPath;

            List<string> versions = new List<string>();

            // registrySSPPath has no leading or trailing backslash, so both trims leave it
            // unchanged; they only matter if the constant changes.
            if (localRegistrySSPPath.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
            {
                localRegistrySSPPath = localRegistrySSPPath.Substring(0, localRegistrySSPPath.Length - 1);
            }
            if (localRegistrySSPPath.StartsWith(@"\", StringComparison.OrdinalIgnoreCase))
            {
                localRegistrySSPPath = localRegistrySSPPath.Remove(0, 1);
            }

            // An empty forNX skips the registry and ends at the empty list returned at the end of
            // the method.
            if (forNX != string.Empty)
            {
                // forNX is used as given: "1899" opens "...\AllaRelNX\NX 1899", while "1899.0"
                // would look for "NX 1899.0".
                string nxPath = localRegistrySSPPath + @"\NX " + forNX;
                try
                {
                    using (RegistryKey key = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64).OpenSubKey(nxPath))
                    {
                        if (key != null)
                        {
                            string[] verSubkeys = key.GetSubKeyNames();

                            // An NX key with no SSP subkeys is not an error here: it logs at debug
                            // level and returns the empty list.
                            if (verSubkeys != null && (verSubkeys.Length != 0))
                            {
                                foreach (string verSubkey in verSubkeys)
                                {
                                    RegistryKey subkey = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64).OpenSubKey(nxPath + @"\" + verSubkey);
                                    // Only SSP keys that carry an installPath are listed; empty or
                                    // half-written SSP keys are skipped.
                                    object installPath = subkey.GetValue("installPath");
                                    if (installPath != null)
                                    {
                                        // Assumes every subkey name starts with the four
                                        // characters "SSP "; a shorter name throws and lands in
                                        // the catch.
                                        string sspVersion = verSubkey.Substring(4, verSubkey.Length - 4); // "SSP " vom Anfang abschneiden
                                        versions.Add(sspVersion);
                                    }
                                }
                                // Plain string sort, not numeric: "SSP 10.0", "SSP 7.0" and "SSP
                                // 7.0_1" give ["10.0", "7.0", "7.0_1"].
                                versions.Sort();
                                return versions;
                            }
                            else
                            {
                                VeltaRio.Log.NXDebug(string.Format(CultureInfo.InvariantCulture, "Es wurde keine SSP Version für NX Version '{0}' gefunden.", forNX));
                                return versions;
                            }
                        }
                        else
                        {
                            return versions;
                        }
                    }

                }
                catch (Exception ex)
                {
                    // If an exception happens partway through, the versions collected so far are
                    // returned unsorted.
                    VeltaRio.Log.NXError(ex);
                    return versions;
                }
            }
            List<string> emptyList = new List<string>();
            return emptyList;
        }



        public static List<string> GetInstalledSSPVersions()
        {
            string localRegistrySSPPath = registrySSPPath;

            List<string> versions = new List<string>();

            if (localRegistrySSPPath.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
            {
                localRegistrySSPPath = localRegistrySSPPath.Substring(0, localRegistrySSPPath.Length - 1);
            }
            if (localRegistrySSPPath.StartsWith(@"\", StringComparison.OrdinalIgnoreCase))
            {
                localRegistrySSPPath = localRegistrySSPPath.Remove(0, 1);
            }

            // Same logic as the overload above, but it uses NX.NXVersion, and null is rejected as
            // well as empty.
            if (!string.IsNullOrEmpty(NX.NXVersion))
            {
                string nxPath = localRegistrySSPPath + @"\NX " + NX.NXVersion;
                try
                {
                    using (RegistryKey key = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64).OpenSubKey(nxPath))
                    {
                        if (key != null)
                        {
                            string[] verSubkeys = key.GetSubKeyNames();

                            // Unlike the overload above, an NX key without SSP subkeys is treated
                            // as an error: it throws, is logged by the catch, and an empty list is
                            // returned.
                            if (verSubkeys != null && (verSubkeys.Length != 0))
                            {
                                foreach (string verSubkey in verSubkeys)
                                {
                                    RegistryKey subkey = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64).OpenSubKey(nxPath + @"\" + verSubkey);
                                    object installPath = subkey.GetValue("installPath");
                                    if (installPath != null)
                                    {
                                        string sspVersion = verSubkey.Substring(4, verSubkey.Length - 4); // "SSP " vom Anfang abschneiden
                                        versions.Add(sspVersion);
                                    }
                                }
                                versions.Sort();
                                return versions;
                            }
                            else
                            {
                                // The message names "installPath", but this point is reached when
                                // the NX key has no subkeys at all.
                                throw new Exception(string.Format(CultureInfo.InvariantCulture, "Key '{0}' nicht in Registry gefunden.", "installPath"));
                            }
                        }
                        else
                        {
                            return versions;
                        }
                    }

                }
                catch (Exception ex)
                {
                    // As in the other overload, an error partway through returns the versions
                    // gathered so far.
                    VeltaRio.Log.NXError(ex);
                    return versions;
                }
            }
            return new List<string>();
        }


        /// <summary>
        /// Liefert die Anzahl der installierten SSP Versionen für alle installierten NX Versionen.
        /// </summary>
        public static int GetInstalledSSPVersionsCount()
        {
            // The sum runs over every NX version found in any view. Each count uses the 64-bit
            // AllaRelNX keys of that version, and only SSP keys with an installPath count.
            int i = 0;
            foreach (var NXVersion in GetInstalledNXVersions())
            {
                // Only the count of each list is used; a failed lookup for an NX version
                // contributes zero.
                foreach(var SPPVersion in GetInstalledSSPVersions(NXVersion))
                {
                    i++;
                }
            }
            return i;
        }


        /// <summary>
        /// Liefert eine sortierte Liste der installierten NX Versionen aus der 64- und 32-Bit-Registry.
        /// </summary>
        /// <returns>Eine Liste der installierten NX Versionen.</returns>
        public static List<string> GetInstalledNXVersions()
        {
            try
            {
                List<string> nxVersions32 = new List<string>();
                List<string> nxVersions64 = new List<string>();
                List<string> nxVersions = new List<string>();
                string localRegistryNXPath = registryNXPath;
                if (localRegistryNXPath.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
                {
                    localRegistryNXPath = localRegistryNXPath.Substring(0, localRegistryNXPath.Length - 1);
                }
                if (localRegistryNXPath.StartsWith(@"\", StringComparison.OrdinalIgnoreCase))
                {
                    localRegistryNXPath = localRegistryNXPath.Remove(0, 1);
                }

                // The 64-bit and 32-bit views are read separately, so a version registered in only
                // one of them is still found.
                using (RegistryKey key = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64).OpenSubKey(localRegistryNXPath))
                {
                    if (key != null)
                    {
                        string[] verSubkeys64 = key.GetSubKeyNames();

                        if (verSubkeys64 != null && (verSubkeys64.Length != 0))
                        {
                            foreach (string verSubkey64 in verSubkeys64)
                            {
                                // Subkey names are added exactly as stored, with no prefix
                                // stripped, unlike the "1847.0" and new-series entries added
                                // below.
                                nxVersions64.Add(verSubkey64);
                            }
                        }
                    }
                }
                using (RegistryKey key = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32).OpenSubKey(localRegistryNXPath))
                {
                    if (key != null)
                    {
                        string[] verSubkeys32 = key.GetSubKeyNames();

                        if (verSubkeys32 != null && (verSubkeys32.Length != 0))
                        {
                            foreach (string verSubkey32 in verSubkeys32)
                            {
                                nxVersions32.Add(verSubkey32);
                            }
                        }
                    }
                }

                // The two calls differ only in their second argument. Each result adds the fixed
                // entry "1847.0" to one of the two lists, and the Union below collapses the
                // duplicate.
                if (VeltaRio.RegistryPathExists(registryNX1847Path, false)) nxVersions64.Add("1847.0");
                if (VeltaRio.RegistryPathExists(registryNX1847Path, true)) nxVersions32.Add("1847.0");


                // Each call refills the shared NXSeriesFoundInRegistry, so AddRange must follow
                // directly after each call. Both results go into the 64-bit list.
                if (RegistryPathExistsNewSeries(reg64: false)) nxVersions64.AddRange(NXSeriesFoundInRegistry);
                if (RegistryPathExistsNewSeries(reg64: true)) nxVersions64.AddRange(NXSeriesFoundInRegistry);


                // Merge both lists
                nxVersions = nxVersions64.Union(nxVersions32).ToList();
                // The Union above keeps the first occurrence of each name and drops duplicates, so
                // "2206.0" found in both views appears once before the list is sorted with
                // NaturalSorter.
                var comparer = new NaturalSorter();
                nxVersions.Sort(comparer);

                return nxVersions;
            }
            catch (Exception ex)
            {
                // Any failure discards both partial lists and returns an empty one.
                VeltaRio.Log.NXError(ex);
                return new List<string>();
            }
        }


        /// <summary>
        /// Fragt die Anzahl der installierten NX Versionen ab.
        /// </summary>
        public static Int32 GetInstalledNXVersionsCount()
        {
            List<string> nxVersions = new List<string>();
            // The list created on the line above is replaced at once; the count is that of the
            // merged, de-duplicated list.
            nxVersions = GetInstalledNXVersions();
            return nxVersions.Count;
        }


        /// <summary>
        /// Schreibt alle NXRegistry Einträge für diese Installation.
        /// </summary>
        public static void SSPWriteRegistry()
        {
            try
            {
                // In an update the NX statics are pointed at the installation being overwritten,
                // its old registry entries are deleted, and the statics are then restored for the
                // writes that follow.
                if (VeltaRio.IsUpdateInst)
                {
                    // Only these three values are saved; NXVersionMajor is recomputed from the
                    // restored NXVersion instead.
                    string vutsf = NX.VersionToUninstallSSPFrom;
                    string nxv = NX.NXVersion;
                    string sspvtu = NX.SSPVersionToUninstall;

                    try
                    {
                        // Finds the NX folder whose SSP key has the current install path and
                        // stores its number in NX.VersionToOverwriteSSPIn. If nothing matches, the
                        // value from before stays.
                        GetNXVersionToOverwriteSSPIn(NX.SSPInstallPath);

                        // DeleteSSPUninstallKeysFromRegistry reads only these statics, so they
                        // must point at the old installation before it is called.
                        NX.VersionToUninstallSSPFrom = NX.VersionToOverwriteSSPIn;
                        NX.NXVersion = NX.VersionToOverwriteSSPIn;
                        // The major part is everything before the first dot, so "1899.0" gives
                        // "1899". A version without a dot, e.g. "2206", is its own major.
                        NX.NXVersionMajor = NX.GetMajorVersion(NX.NXVersion);

                        // The SSP version being replaced comes from VeltaRio.VersionToOverwrite,
                        // e.g. "7.0" produces the uninstall key suffix "SSP70".
                        NX.SSPVersionToUninstall = VeltaRio.VersionToOverwrite;

                        string sspVersionToUninstall = NX.SSPVersionToUninstall;
                        string sspInstallPath = NXRegistry.GetSSPInstallPathForVersion(sspVersionToUninstall);

                        // Removes the old Add/Remove Programs entry first, then below every
                        // AllaRelNX SSP key whose installPath equals the current install path.
                        DeleteSSPUninstallKeysFromRegistry();
                        // This deletion happens before the suffix search further down, so a
                        // removed key no longer takes up its name.
                        DeleteOverwrittenVersionFromRegistryProgramFolder(NX.SSPInstallPath);
                    }
                    catch (Exception ex)
                    {
                        VeltaRio.Log.NXError(ex);
                    }

                    // The restore runs even when the inner try failed, so the writes below always
                    // use the caller's own NX version.
                    NX.VersionToUninstallSSPFrom = vutsf;
                    NX.NXVersion = nxv;
                    // This restore is outside the inner try. A saved version without a dot is its
                    // own major.
                    NX.NXVersionMajor = NX.GetMajorVersion(NX.NXVersion);
                    NX.SSPVersionToUninstall = sspvtu;

                }

                // The license server values go to the AllaRelNX root key, so they are shared by
                // every NX and SSP version.
                WriteLicServerToRegistry();
                // E.g. NX.NXVersion "1899" and NX.SSPVersion "7.0" give "...\AllaRelNX\NX 1899\SSP
                // 7.0"; cutting at the last backslash then gives "...\NX 1899".
                string regSSPPath = string.Format(CultureInfo.InvariantCulture, sspRegFolderPathTemplate,
                    NX.NXVersion, NX.SSPVersion);

                // regSSPPath schneidet den letzten SSP-Ordner ab
                string regPathMinusSSPFolder = regSSPPath.Substring(0, regSSPPath.LastIndexOf(@"\", StringComparison.OrdinalIgnoreCase));
                // UGII_ENV_FILE is written to the NX folder key, not the SSP key, so every SSP
                // under that NX version shares it.
                string ugiiEnvPath = NXEnv.SSPUGIIEnvFile;

                if (!string.IsNullOrEmpty(ugiiEnvPath))
                    VeltaRio.WriteValueToRegistry(regPathMinusSSPFolder,
                "UGII_ENV_FILE", ugiiEnvPath, false, true);


                // Only an update to the same SSP version reuses the existing key name and
                // overwrites its values; a fresh install or a different version looks for a free
                // name.
                if (VeltaRio.IsFreshInst || !VeltaRio.VersionToOverwrite.Equals(NX.SSPVersion))
                {
                    // wenn der Registrypfad bereits vorhanden ist, muss ein "_1" angehängt werden.
                    // HKEY_LOCAL_MACHINE\SOFTWARE\Zenledex GmbH\AllaRelNX\NX 1899\SSP 7.0_1\

                    string regSSPPathIterator = regSSPPath;
                    string freshInstSSPVersionIterator = NX.SSPVersion;
                    int i = 1;
                    // Each candidate is the base path plus "_" + i, so the names tried are "SSP
                    // 7.0", "SSP 7.0_1", "SSP 7.0_2" and so on, never "_1_2".
                    while (VeltaRio.RegistryPathExists(regSSPPathIterator, true))
                    {
                        regSSPPathIterator = regSSPPath + @"_" + i.ToString();
                        freshInstSSPVersionIterator = NX.SSPVersion + "_" + i.ToString();
                        i++;
                    }
                    regSSPPath = regSSPPathIterator;
                    // Stores the chosen suffix form, e.g. "7.0_2". SSPWriteUninstallRegistry sets
                    // this value again from its own key search.
                    NX.FreshInstSSPVersion = freshInstSSPVersionIterator;
                }

                string sspInstallPathKeyData = NX.SSPInstallPath;
                // installPath is the value that the discovery methods above require, so an SSP key
                // without it is not listed as installed.
                if (!String.IsNullOrEmpty(NX.NXVersion) && !String.IsNullOrEmpty(NX.SSPVersion) && !String.IsNullOrEmpty(sspInstallPathKeyData))
                {
                    VeltaRio.WriteValueToRegistry(regSSPPath, "installPath", sspInstallPathKeyData, false, true);
                }

                string sspProfilePathKeyData = NX.CustomProfilePath;
                if (!String.IsNullOrEmpty(NX.NXVersion) && !String.IsNullOrEmpty(NX.SSPVersion) && !String.IsNullOrEmpty(sspProfilePathKeyData))
                {
                    VeltaRio.WriteValueToRegistry(regSSPPath, "profilePath", sspProfilePathKeyData, false, true);
                }
                // ConnPort goes to the AllaRelNX root key, next to the license server values, not
                // into the SSP key.
                if (!String.IsNullOrEmpty(registrySSPPath))
                {
                    VeltaRio.WriteValueToRegistry(registrySSPPath, "ConnPort", RegistryConnPort, false, true);
                }
            }
            catch (Exception ex)
            {
                VeltaRio.Log.InstallLog("FAILED: Write Program registry entries. See Log file for error(s).");
                VeltaRio.Log.NXError(ex);
            }
        }


        /// <summary>
        /// Löscht den SSP-Schlüssel aus der Registry, dessen installPath dem übergebenen Pfad entspricht.
        /// </summary>
        private static void DeleteOverwrittenVersionFromRegistryProgramFolder(string sspInstallPath)
        {
            // The normalization and key walk match GetNXVersionToOverwriteSSPIn, but here a match
            // deletes the SSP key and its whole subtree.
            string ssplocalExtendPath = sspInstallPath;

            if (!ssplocalExtendPath.EndsWith(@"\", StringComparison.OrdinalIgnoreCase)) ssplocalExtendPath += @"\";
            ssplocalExtendPath = ssplocalExtendPath.ToLower(CultureInfo.InvariantCulture);

            bool endPathFound = false;

            try
            {

                // Da die Installation als 32 Bit Anwendung ausgeführt wird, verweist jeder Zugriff jetzt auf den für 32 Bit zuständigen WOW6432Node.
                var view32 = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64);
                // A missing AllaRelNX key makes the next call throw; the catch only logs it, so
                // nothing is deleted.
                using (var keyNXVersions = view32.OpenSubKey(registrySSPPath))
                {
                    if (keyNXVersions.GetSubKeyNames().Length != 0)
                    {
                        foreach (var regKey1 in keyNXVersions.GetSubKeyNames())
                        {
                            // Opened writable because DeleteSubKeyTree below is called on this
                            // parent key.
                            using (var keySSPVersions = view32.OpenSubKey(@"SOFTWARE\Zenledex GmbH\AllaRelNX\" + regKey1 + @"\", true))
                            {
                                if (keySSPVersions.GetSubKeyNames().Length != 0)
                                {
                                    foreach (var regKey2 in keySSPVersions.GetSubKeyNames())
                                    {
                                        using (var kl_AllaRelSSPKey = view32.OpenSubKey(@"SOFTWARE\Zenledex GmbH\AllaRelNX\" + regKey1 + @"\" + regKey2))
                                        {
                                            if (kl_AllaRelSSPKey.GetValueNames().Length != 0)
                                            {
                                                // The installPath value is read twice; only the
                                                // second copy is normalized and compared.
                                                string sspFromRegistryPath = kl_AllaRelSSPKey.GetValue("installPath").ToString();
                                                string sspFromRegistryPath2 = kl_AllaRelSSPKey.GetValue("installPath").ToString();


                                                if (!sspFromRegistryPath2.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
                                                    sspFromRegistryPath2 += @"\";
                                                sspFromRegistryPath2 = sspFromRegistryPath2.ToLower(CultureInfo.InvariantCulture);

                                                // Every SSP key whose path matches is removed, under
                                                // every NX folder, not only the first one found.
                                                if (sspFromRegistryPath2.Equals(ssplocalExtendPath))
                                                {
                                                    endPathFound = true;
                                                }
                                                else
                                                {
                                                    endPathFound = false;
                                                }
                                            }
                                        }
                                        if (endPathFound)
                                        {
                                            // GetSubKeyNames returned an array, so deleting inside
                                            // the loop does not disturb the enumeration.
                                            keySSPVersions.DeleteSubKeyTree(regKey2);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs through Log.Error, where the other methods use NXError.
                VeltaRio.Log.Error(ex);
            }
        }



        /// <summary>
        /// Server Connexion einstellen
        /// </summary>
        public static void WriteLicServerToRegistry()
        {
            // Both host and port must be set; otherwise both logs get an error and no value is
            // written.
            if (String.IsNullOrEmpty(NX.SSPLicServHost) || String.IsNullOrEmpty(NX.SSPLicServPort))
            {
                VeltaRio.Log.NXError("License Server Host and/or Port is empty.");
                VeltaRio.Log.InstallLog("ERROR: License Server Host and/or Port is empty.");
            }
            else
            {
                // The value names are looked up through LangStuff.GetVarValue, not fixed in this
                // file.
                string l1 = LangStuff.GetVarValue("Server Regname");
                // Written to the AllaRelNX root key, where every NX and SSP version shares them.
                VeltaRio.WriteValueToRegistry(registrySSPPath, l1, NX.SSPLicServHost, false, true);
                string l2 = LangStuff.GetVarValue("Port Name");
                VeltaRio.WriteValueToRegistry(registrySSPPath, l2, NX.SSPLicServPort, false, true);
            }
        }


        public static void DeleteSSPUninstallKeysFromRegistry()
        {
            try
            {
                // Uses the NX major version, e.g. "1899.0" gives "1899", to match how
                // SSPWriteUninstallRegistry names the key.
                string lnxVersion = NX.GetMajorVersion(NX.VersionToUninstallSSPFrom);
                // "7.0" becomes "70", so the key name is "Kl_NX1899SSP70". If the version carries
                // a suffix, "7.0_1" gives "Kl_NX1899SSP70_1".
                string lSSPVersion = NX.SSPVersionToUninstall.Replace(".", "");
                // The template ends in the leaf key, so the string is split at its last backslash
                // into the parent path "...\Uninstall" and the key name to delete.
                string lregistrySSPUninstallPath = string.Format(CultureInfo.InvariantCulture, installedProgramsSSPRegistryPath, lnxVersion, lSSPVersion);

                if (lregistrySSPUninstallPath.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
                {
                    lregistrySSPUninstallPath = lregistrySSPUninstallPath.Substring(0, lregistrySSPUninstallPath.Length - 1);
                }
                int lindex = lregistrySSPUninstallPath.LastIndexOf(@"\", StringComparison.OrdinalIgnoreCase);
                string lSSPKeyToUninstall = lregistrySSPUninstallPath.Substring(lindex + 1);
                lregistrySSPUninstallPath = lregistrySSPUninstallPath.Substring(0, lindex);

                // The parent is opened writable in the 64-bit view; the explicit WOW6432Node in
                // the template picks the 32-bit area.
                using (RegistryKey key = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64).OpenSubKey(lregistrySSPUninstallPath, true))
                {
                    if (key != null)
                    {
                        string[] versionKey = key.GetSubKeyNames();
                        if (versionKey != null && (versionKey.Length != 0))
                        {
                            foreach (string verSubKey in versionKey)
                            {
                                // Exact, case-insensitive name match, so "Kl_NX1899SSP70_1" is
                                // kept when the target is "Kl_NX1899SSP70".
                                if (verSubKey.Equals(lSSPKeyToUninstall, StringComparison.OrdinalIgnoreCase))
                                {
                                    // DeleteSubKey throws if the key has subkeys of its own; the
                                    // catch then logs and nothing more is removed.
                                    key.DeleteSubKey(verSubKey);
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                VeltaRio.Log.NXError(ex);
            }
        }


        /// <summary>
        /// Löscht den Schlüssel key zur Version NX.SSPVersionToUninstall aus der Registrierung.
        /// </summary>
        /// <param name="wow64">
        /// Boolean, ob WOW6432nNode oder nicht.
        /// </param>
        /// <param name="key">
        /// wenn wow64 true Ordner der Programme in Registry.
        /// Wenn false dann NXRegistry.registryNXPath + \\" + NX.NXVersion + "\\" + NX.SSPVersion als Bezugstabelle.
        /// </param>
        public static void DeleteSSPProgramKeyFromRegistry(string key, bool wow64)
        {
            try
            {
                // The trailing backslash is removed first, so cutting at the last backslash
                // removes the leaf segment and not an empty one.
                if (key.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
                {
                    key = key.Substring(0, key.Length - 1);
                }
                // E.g. "...\NX 1899\SSP 7.0\" becomes "...\NX 1899". The leaf is dropped; the name
                // to delete comes from NX.SSPVersionToUninstall. A key with no backslash throws
                // here and is logged.
                int lindex = key.LastIndexOf(@"\", StringComparison.OrdinalIgnoreCase);
                key = key.Substring(0, lindex);

                // true uses Registry.LocalMachine in the process's default view; false opens the
                // 64-bit view explicitly.
                if (wow64)
                {
                    RegistryKey rkNXWow64Key = Registry.LocalMachine.OpenSubKey(key, true);
                    if (rkNXWow64Key != null)
                    {
                        string[] subKeys = rkNXWow64Key.GetSubKeyNames();
                        if (subKeys != null && (subKeys.Length != 0))
                        {
                            foreach (string subKey in subKeys)
                            {
                                // Matches "SSP " plus NX.SSPVersionToUninstall case-insensitively,
                                // e.g. "SSP 7.0".
                                if (subKey.Equals("SSP " + NX.SSPVersionToUninstall, StringComparison.OrdinalIgnoreCase))
                                {
                                    rkNXWow64Key.DeleteSubKey(subKey);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The key is opened writable so that DeleteSubKey can run.
                    RegistryKey rkNXVersionKey = RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64).OpenSubKey(key, true);
                    if (rkNXVersionKey != null)
                    {
                        string[] subKeys = rkNXVersionKey.GetSubKeyNames();
                        if (subKeys != null && (subKeys.Length != 0))
                        {
                            foreach (string subKey in subKeys)
                            {
                                if (subKey.Equals("SSP " + NX.SSPVersionToUninstall, StringComparison.OrdinalIgnoreCase))
                                {
                                    rkNXVersionKey.DeleteSubKey(subKey);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                VeltaRio.Log.NXError(ex);
            }
        }



        /// <summary>
        /// Writes things like display name to the system registry, so that we can be
        /// uninstalled with the standard MS Windows Apps and Features GUI.
        /// </summary>
        public static void SSPWriteUninstallRegistry()
        {
            try
            {
                // The trailing backslash is needed because the installer file name is appended
                // directly to this folder when building the uninstall and modify commands below.
                NX.SSPPublicFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Zenledex", "Kl_SSP");
                if (!(NX.SSPPublicFolderPath.EndsWith(@"\"))) NX.SSPPublicFolderPath = NX.SSPPublicFolderPath + @"\";

                // E.g. NX.NXVersionMajor "1899" and NX.SSPVersion "7.0" give the key
                // "Kl_NX1899SSP70", the same name that DeleteSSPUninstallKeysFromRegistry builds
                // for removal.
                string sspNoDecimal = NX.SSPVersion.Replace(".", "");
                string registrySSPUninstallPath = string.Format(CultureInfo.InvariantCulture,
                    installedProgramsSSPRegistryPath, NX.NXVersionMajor, sspNoDecimal);

                // The same free-name search as in SSPWriteRegistry, run here on the uninstall
                // keys; its result overwrites NX.FreshInstSSPVersion.
                if (VeltaRio.IsFreshInst || !VeltaRio.VersionToOverwrite.Equals(NX.SSPVersion))
                {
                    // wenn der Registrypfad bereits vorhanden ist, muss ein "_1" angehängt werden.
                    // HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\Kl_NX7SSP7201_1

                    string registrySSPUninstallPathIterator = registrySSPUninstallPath;
                    string freshInstSSPVersionIterator = NX.SSPVersion;
                    int i = 1;
                    // The names tried are "Kl_NX1899SSP70", then "..._1", "..._2", each built from
                    // the unsuffixed base.
                    while (VeltaRio.RegistryPathExists(registrySSPUninstallPathIterator, true))
                    {
                        registrySSPUninstallPathIterator = registrySSPUninstallPath + @"_" + i.ToString();
                        freshInstSSPVersionIterator = NX.SSPVersion + "_" + i.ToString();
                        i++;
                    }
                    registrySSPUninstallPath = registrySSPUninstallPathIterator;
                    NX.FreshInstSSPVersion = freshInstSSPVersionIterator;
                }

                // The display text comes from LangStuff.GetVarValue, with {0} = NX.SSPVersion and
                // {1} = NX.NXVersion.
                string sspDisplayNameKeyData = string.Format(CultureInfo.InvariantCulture,
                    LangStuff.GetVarValue("SSPDisplayName"), NX.SSPVersion, NX.NXVersion);
                string sspInstallerFileName = LangStuff.GetVarValue("Installer Datei");
                string uninstallSSPParam = LangStuff.GetVarValue("UninstallSSPParameter");
                string modifySSPParam = LangStuff.GetVarValue("ModifySSPParameter");

                string versionToInst = NX.SSPVersion;
                // Only a fresh install passes the suffixed version, e.g. "7.0_1", to the uninstall
                // command. An update with a new version passes plain NX.SSPVersion, even if its
                // key received a suffix.
                if (VeltaRio.IsFreshInst)
                {
                    versionToInst = NX.FreshInstSSPVersion;
                }

                // The command is the public folder, the installer file, a space, then the
                // uninstall parameter with the version appended directly, with no separator.
                string sspUninstallKeyData = NX.SSPPublicFolderPath + sspInstallerFileName + " " + uninstallSSPParam + versionToInst;
                string sspModifyKeyData = NX.SSPPublicFolderPath + sspInstallerFileName + " " + modifySSPParam;

                // NX.SSPVersion needs at least one dot; "7" would throw on version[1] before any
                // value is written, and the catch logs it.
                string[] version = NX.SSPVersion.Split('.');
                string sspVersionMajor = version[0];
                string sspVersionMinor = version[1];

                // Resolves to "<public folder>Resources\SSP.ico".
                string sspIconPath = System.IO.Path.Combine(NX.SSPPublicFolderPath, "Resources") + "\\SSP.ico";


                // The raw result of GetFolderSize is stored below as EstimatedSize; it is the only
                // value written with true as the last argument.
                long installSize = VeltaRio.GetFolderSize(NX.SSPInstallPath);

                // These value names are the standard fields Windows reads for an Add/Remove
                // Programs entry. Each is written only if its text is non-empty.
                if (!String.IsNullOrEmpty("Zenledex GmbH")) VeltaRio.WriteValueToRegistry(registrySSPUninstallPath,
                    "Publisher", "Zenledex GmbH", false);
                if (!String.IsNullOrEmpty(NX.SSPVersion))
                {
                    VeltaRio.WriteValueToRegistry(registrySSPUninstallPath,
                        "DisplayVersion", NX.SSPVersion, false);
                    VeltaRio.WriteValueToRegistry(registrySSPUninstallPath,
                        "Version", NX.SSPVersion, false);
                }
                if (!String.IsNullOrEmpty(sspDisplayNameKeyData)) VeltaRio.WriteValueToRegistry(registrySSPUninstallPath,
                    "DisplayName", sspDisplayNameKeyData, false);
                if (!String.IsNullOrEmpty(sspIconPath)) VeltaRio.WriteValueToRegistry(registrySSPUninstallPath,
                    "DisplayIcon", sspIconPath, false);
                if (!String.IsNullOrEmpty(sspUninstallKeyData)) VeltaRio.WriteValueToRegistry(registrySSPUninstallPath,
                    "UninstallString", sspUninstallKeyData, false);
                if (!String.IsNullOrEmpty(sspModifyKeyData)) VeltaRio.WriteValueToRegistry(registrySSPUninstallPath,
                    "ModifyPath", sspModifyKeyData, false);
                if (!String.IsNullOrEmpty(NX.SSPInstallPath)) VeltaRio.WriteValueToRegistry(registrySSPUninstallPath,
                    "InstallLocation", NX.SSPInstallPath, false);
                // The size is formatted with the invariant culture, so the digits do not depend on
                // the machine's locale.
                if (!String.IsNullOrEmpty(installSize.ToString(CultureInfo.InvariantCulture))) VeltaRio.WriteValueToRegistry(registrySSPUninstallPath,
                    "EstimatedSize", installSize.ToString(CultureInfo.InvariantCulture), true);
            }
            catch (Exception ex)
            {
                VeltaRio.Log.InstallLog("FAILED: Write uninstall registry entries. See Log file for error(s).");
                VeltaRio.Log.NXError(ex);
            }
        }
    }
}
