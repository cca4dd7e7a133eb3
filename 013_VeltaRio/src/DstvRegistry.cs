/*
 * Writes the installer's registry entries for the Dstv add-in. It registers the add-in GUID under
 * AddIns keys, either for every base path from SWXRegistry or for one SW version in HKLM plus a
 * per-user startup entry. It also writes an Uninstall entry with name, version, icon, uninstall
 * command and size, and stores the install path and license server settings under
 * RegistrySWRootPath. The methods share Dstv.Version, SWX.SWVersionToInstallFor, IsFreshInst and
 * VersionToOverwrite. When a version is not overwritten, WriteUninstallRegistry and WriteRegistry
 * each pick a free "_n"-suffixed key and set Dstv.FreshInstVersion. Most methods catch and log
 * exceptions instead of throwing.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace VeltaRio {
  using static VeltaRio;

  ///<summary>
  /// Writes various registry entries regarding DstV and solidworks
  ///</summary>
  internal static class DstvRegistry {
    public const String RegistryZenledexPath = @"SOFTWARE\Zenledex GmbH\";
    /// <summary>
    /// {0} takes the SW version, so 2020 yields a final segment "SW 2020"; WriteRegistry hands this
    /// template to DeleteOverwrittenVersionFromRegistryProgramFolder.
    /// </summary>
    public const String RegistryPath = @"SOFTWARE\Zenledex GmbH\DStVAssistant\SW {0}";
    public const String RegistrySWRootPath = @"SOFTWARE\Zenledex GmbH\DStVAssistant\";
    private const String installedProgramsRegistryPath = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall"; // Registry Installationspfad
    /// <summary>
    /// {0} is the SW version and {1} the Dstv version, so 2020 and 3.1 give the subkey
    /// Kl_SW2020DStVAssistant3.1 below the Uninstall key; the WOW6432Node segment is part of the
    /// path itself.
    /// </summary>
    private const String installedProgramsSWRegistryPath = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\Kl_SW{0}DStVAssistant{1}"; // Vollständiger Registry Installationspfad
    //
    public const string RegFolderPathTemplate = RegistrySWRootPath + "SW {0}\\{1}"; // Vollständiger Registry Pfad
    private const string RegFolderPathTemplateOld = RegistrySWRootPath + "{0}"; // Vollständiger Registry Pfad
    /// <summary>
    /// Schreibt die Adin DLL an den richtigen Ort der Registry
    /// </summary>
    public static void WriteAddInRegistry() {
      // Each returned entry is used as a prefix with "AddIns\" appended, so entries are expected
      // to end with a backslash; a null list skips everything.
      List<string> regPaths = SWXRegistry.RegPaths();
      if(regPaths != null) {
        foreach(string regPath in regPaths) {
          string path = regPath + "AddIns\\";
          // Only base paths whose AddIns key already exists are touched; missing ones are skipped
          // without a log entry.
          if(VeltaRio.RegistryPathExists(path, true)) {
            string dstvGUIDKey = LangStuff.GetVarValue("SW Dstv GUID");
            // Only the surrounding braces are checked, not a full GUID parse; a bad value returns
            // at once, so any remaining paths are not processed either.
            if(!dstvGUIDKey.StartsWith("{", StringComparison.OrdinalIgnoreCase) || !dstvGUIDKey.EndsWith("}", StringComparison.OrdinalIgnoreCase)) {
              Log.SWError("Invalid GUID format : '" + dstvGUIDKey + "'");
              return;
            }

            Log.Info("GUID of AllaRel Addin: '" + dstvGUIDKey + "'");
            try {
              RegistryKey softwareKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);

              // delete registry folder to ensure that no unnecessary values and subfolders are saved
              RegistryKey regSW = softwareKey.OpenSubKey(path, true);
              // The false flag means an absent GUID key raises no exception, so the first install
              // and a reinstall take the same path.
              regSW.DeleteSubKey(dstvGUIDKey, false);

              VeltaRio.WriteValueToRegistry(path + dstvGUIDKey, null, "1", true);
              Log.InstallLog("Registry Eintrag " + path + dstvGUIDKey + "hinzugefügt");
              VeltaRio.WriteValueToRegistry(path + dstvGUIDKey, "Description", "Numerical Control for Structural Steel Design", false);
              Log.InstallLog("Set value Description = Numerical Control for Structural Steel Design");
              VeltaRio.WriteValueToRegistry(path + dstvGUIDKey, "Title", "DStV Assistant ", false);
              Log.InstallLog("Set value Title = DStV Assistant ");
            } catch(Exception e) {
              Log.SWError(e);
              Log.InstallLog(e.Message);
            }
          }
        }
      }
    }

    /// <summary>
    /// Schreibt die Adin DLL an den richtigen Ort der Registry
    /// </summary>
    public static void WriteAddInRegistry(int swVersion) {
      // Unlike the parameterless overload, this targets the addins key of one given SW version and
      // also writes a per-user startup entry.
      string dstvGUIDKey = LangStuff.GetVarValue("SW Dstv GUID");
      if(!dstvGUIDKey.StartsWith("{", StringComparison.OrdinalIgnoreCase) || !dstvGUIDKey.EndsWith("}", StringComparison.OrdinalIgnoreCase)) {
        Log.SWError("Invalid GUID format : '" + dstvGUIDKey + "'.");
        return;
      }

      Log.Info("GUID of AllaRel Addin: '" + dstvGUIDKey + "'");

      // Each ?. ends the chain when a key is missing, so for a version that is not installed
      // addinsOSRegistryKey is null and the method returns before the per-user part; only the last
      // key is opened writable, and swVersion 2020 opens the subkey whose name ends in " 2020".
      RegistryKey addinsOSRegistryKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)?.OpenSubKey("software")?.OpenSubKey("solidworks")?.
        OpenSubKey("solidworks " + swVersion)?.OpenSubKey("addins", true);
      if(addinsOSRegistryKey == null) return;

      try {
        // DeleteSubKeyTree removes the GUID key with all its subkeys and values; false ignores a
        // missing key.
        addinsOSRegistryKey.DeleteSubKeyTree(dstvGUIDKey, false);

        // The string "0" is stored as a DWord 0 default value, whereas the per-user startup entry
        // below gets "1".
        addinsOSRegistryKey.CreateSubKey(dstvGUIDKey)?.SetValue(null, "0", RegistryValueKind.DWord);
        // The new key is reopened writable for each value; ?. skips the write when opening returns
        // null.
        addinsOSRegistryKey.OpenSubKey(dstvGUIDKey, true)?.SetValue("Description", "Numerical Control for Structural Steel Design");
        addinsOSRegistryKey.OpenSubKey(dstvGUIDKey, true)?.SetValue("Title", "DStV Assistant");
      } catch(Exception e) {
        Log.SWError(e);
      }

      // A separate try block, so a failure in the machine-wide part still lets the per-user
      // startup entry be written.
      try {
        RegistryKey softwareKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64);
        RegistryKey regSW = softwareKey.OpenSubKey(@"SOFTWARE\SolidWorks" + @"\AddInsStartup", true);
        regSW.DeleteSubKey(dstvGUIDKey, false);
        // The per-user startup entry is recreated with default value "1" after any old one is
        // removed.
        VeltaRio.WriteValueToCurrentUserRegistry(@"SOFTWARE\SolidWorks\AddInsStartup\" + dstvGUIDKey, null, "1", true, true, true);
      } catch(Exception e) {
        Log.SWError(e);
      }
    }

    /// <summary>
    /// Write the current DStV Assistant installation to the windows registry
    /// (used for uninstalation and listing in the windows installed programs)
    /// </summary>
    public static void WriteUninstallRegistry() {
      try {
        // -1 means no AllaRel target version was chosen; the catch below only logs, so nothing
        // is written.
        if(string.IsNullOrEmpty(Dstv.Version) || SWX.SWVersionToInstallFor == -1) throw new ArgumentException(string.Format("Version: '{0}' ; SWVersion: '{1}'. One of the arguments is invalid.", Dstv.Version, SWX.SWVersionToInstallFor));
        // SW 2020 and version 3.1 give ...\Uninstall\Kl_SW2020DStVAssistant3.1.
        string uninstallRegPath = string.Format(CultureInfo.InvariantCulture, installedProgramsSWRegistryPath, SWX.SWVersionToInstallFor, Dstv.Version);
        // On a fresh install, or an update that does not replace this same version, an existing
        // key is never reused: suffixes _1, _2, ... are tried until a free path is found. If
        // ...3.1 and ...3.1_1 exist, the loop ends at ...3.1_2 with versionMod 3.1_2.
        if(IsFreshInst || !VersionToOverwrite.Equals(Dstv.Version)) {
          string uninstallRegPathMod = uninstallRegPath;
          string versionMod = Dstv.Version;
          var versionModIndex = 1;
          while(VeltaRio.RegistryPathExists(uninstallRegPathMod, true)) {
            uninstallRegPathMod = uninstallRegPath + "_" + versionModIndex;
            versionMod = Dstv.Version + "_" + versionModIndex;
            versionModIndex++;
          }
          uninstallRegPath = uninstallRegPathMod;
          Dstv.FreshInstVersion = versionMod;
        }

        // DisplayName uses the plain Dstv.Version even when a suffixed key was chosen.
        string dispNameTmp = string.Format(CultureInfo.InvariantCulture, LangStuff.GetVarValue("SWDstvDisplayName"), Dstv.Version);
        string instFileTmp = LangStuff.GetVarValue("Installer Datei");
        string instFileVersionTmp = Dstv.Version;
        // Only a fresh install puts the suffixed version into the uninstall parameters, so the
        // uninstall command names the same suffix as the key.
        if(IsFreshInst) {
          instFileVersionTmp = Dstv.FreshInstVersion;
        }
        string uninstParamTmp = string.Format(CultureInfo.InvariantCulture, LangStuff.GetVarValue("UninstallSWDstvParameter"), SWX.SWVersionToInstallFor, instFileVersionTmp);
        // PublicFolderPath is joined by plain concatenation, so it is expected to end with a
        // separator.
        string uninstStringTmp = Dstv.PublicFolderPath + instFileTmp + " " + uninstParamTmp;

        // Version needs at least two dot-separated parts; 3.1.4 gives major 3 and minor 1. A
        // version with one part throws here, the catch logs it, and none of the values below is
        // written.
        string[] verNumberSplit = Dstv.Version.Split('.');
        string majorVerTmp = verNumberSplit[0];
        string minorVerTmp = verNumberSplit[1];

        string uninstIconTmp = System.IO.Path.Combine(Dstv.PublicFolderPath, @"Resources") + @"\ICN_DSTV4SWX.ico";
        long instSize = GetFolderSize(Dstv.InstallPath);

        if(!string.IsNullOrEmpty("Zenledex GmbH")) WriteValueToRegistry(uninstallRegPath, @"Publisher", "Zenledex GmbH", false);
        // The final true flag goes with the numeric values (MajorVersion, MinorVersion,
        // EstimatedSize), false with the text values.
        if(!string.IsNullOrEmpty(majorVerTmp)) WriteValueToRegistry(uninstallRegPath, @"MajorVersion", majorVerTmp, true);
        if(!string.IsNullOrEmpty(minorVerTmp)) WriteValueToRegistry(uninstallRegPath, @"MinorVersion", minorVerTmp, true);
        if(!string.IsNullOrEmpty(Dstv.Version)) WriteValueToRegistry(uninstallRegPath, @"DisplayVersion", Dstv.Version, false);
        if(!string.IsNullOrEmpty(dispNameTmp)) WriteValueToRegistry(uninstallRegPath, @"DisplayName", dispNameTmp, false);
        if(!string.IsNullOrEmpty(uninstIconTmp)) WriteValueToRegistry(uninstallRegPath, @"DisplayIcon", uninstIconTmp, false);
        if(!string.IsNullOrEmpty(uninstStringTmp)) WriteValueToRegistry(uninstallRegPath, @"UninstallString", uninstStringTmp, false);
        if(!string.IsNullOrEmpty(Dstv.InstallPath)) WriteValueToRegistry(uninstallRegPath, @"InstallLocation", Dstv.InstallPath, false);
        if(!string.IsNullOrEmpty(instSize.ToString(CultureInfo.InvariantCulture))) WriteValueToRegistry(uninstallRegPath, @"EstimatedSize", instSize.ToString(CultureInfo.InvariantCulture), true);
      } catch(Exception e) {
        Log.SWError(e);
      }
    }

    /// <summary>
    /// Schreibt die benötigten Registrywerte
    /// </summary>
    public static void WriteRegistry() {
      try {
        // An update first removes the Uninstall key and program-folder registry data of the
        // version being overwritten, then writes the new entries.
        if(IsUpdateInst) {
          // delete old version program folder, but hold registry entries
          string oldVersion = SWX.VersionToUninstall;
          try {
            SWX.VersionToUninstall = VersionToOverwrite;
            String version = SWX.VersionToUninstall;
            String oldInstallPath = Dstv.GetInstallPathForVersion(version);
            DeleteUninstallKeysFromRegistry();
            SWXRegistry.DeleteOverwrittenVersionFromRegistryProgramFolder(Dstv.InstallPath, RegistryPath);
          } catch(Exception e) {
            Log.SWError(e);
          }
          // reset altered vars back to default.
          SWX.VersionToUninstall = oldVersion;
        }

        // License server settings are written on every run, before the versioned install-path key;
        // with an empty host or port this only logs and returns.
        WriteLicServerToRegistry();

        // SW 2020 and version 3.1 give ...\DStVAssistant\SW 2020\3.1.
        String registryPath = string.Format(CultureInfo.InvariantCulture, RegFolderPathTemplate, SWX.SWVersionToInstallFor, Dstv.Version);

        // The same suffix search as in WriteUninstallRegistry, but on this tree;
        // Dstv.FreshInstVersion ends up with the value from whichever of the two methods runs
        // last.
        if(IsFreshInst || !VersionToOverwrite.Equals(Dstv.Version)) {
          string registryPathMod = registryPath;
          string versionMod = Dstv.Version;
          var versionModIndex = 1;
          while(VeltaRio.RegistryPathExists(registryPathMod, true)) {
            registryPathMod = registryPath + "_" + versionModIndex;
            versionMod = Dstv.Version + "_" + versionModIndex;
            versionModIndex++;
          }
          registryPath = registryPathMod;
          Dstv.FreshInstVersion = versionMod;
        }

        string installPath = Dstv.InstallPath;

        // Nothing is written when either the version or the install path is empty.
        if(!string.IsNullOrEmpty(Dstv.Version) && !string.IsNullOrEmpty(installPath)) {
          WriteValueToRegistry(registryPath, "installPath", installPath, false, true);
        }
      } catch(Exception e) {
        Log.SWError(e);
      }
    }

    /// <summary>
    /// Deletes the registry entries made by the DStV Assistant installation
    /// (used for uninstallation and listing in the windows installed programs).
    /// Deletes just previously installed SW Dstv Version of current SW version.
    /// </summary>
    public static void DeleteUninstallKeysFromRegistry() {
      try {
        string version = SWX.VersionToUninstall;
        // The key is built from SWX.VersionToUninstall rather than Dstv.Version, so callers set
        // that first, as WriteRegistry does during an update.
        if(string.IsNullOrEmpty(version) || SWX.SWVersionToInstallFor == -1) throw new ArgumentException(string.Format("VersionToUninstall: '{0}' ; SWVersion: '{1}'. One of the arguments is invalid.", version, SWX.SWVersionToInstallFor));
        string key = string.Format(CultureInfo.InvariantCulture, installedProgramsSWRegistryPath, SWX.SWVersionToInstallFor, version);
        // The key is split into a parent path and its last segment:
        // ...\Uninstall\Kl_SW2020DStVAssistant3.1 gives parent ...\Uninstall and subkey name
        // Kl_SW2020DStVAssistant3.1.
        if(key.EndsWith(@"\", StringComparison.OrdinalIgnoreCase)) {
          key = key.Substring(0, key.Length - 1);
        }
        int keyIndex = key.LastIndexOf(@"\", StringComparison.OrdinalIgnoreCase);
        String subKeyName = key.Substring(keyIndex + 1);
        key = key.Substring(0, keyIndex);
        RegistryKey softwareKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
        // Opened from the 64-bit base view; the WOW6432Node segment in the path leads into the
        // 32-bit branch.
        RegistryKey swKey = softwareKey.OpenSubKey(key, true);
        if(swKey != null) {
          // Only the exact name (ignoring case) is removed; suffixed copies such as ..._1 stay in
          // place.
          string[] subKeyNames = swKey.GetSubKeyNames();
            if(subKeyNames != null && subKeyNames.Length != 0) {
              foreach(String subKeyN in subKeyNames) {
                // Registry key names are compared without case, as Windows does.
                if(subKeyN.Equals(subKeyName, StringComparison.OrdinalIgnoreCase)) {
                  swKey.DeleteSubKey(subKeyN, false);
                }
              }
            }
        }
      } catch(Exception e) {
        Log.SWError(e);
      }
    }

    /// <summary>
    /// Deletes the subkey of the version to uninstall below the parent of the given key
    /// and removes the parent key when it is left empty.
    /// </summary>
    public static void DeleteProgramKeyFromRegistry(String key, bool wow64) {
      try {
        // A trailing backslash is dropped first so the last segment is cut correctly: A\B\C\ gives
        // parent A\B. That last segment itself is not used; subkeys are matched against
        // VersionToUninstall.
        if(key.EndsWith(@"\", StringComparison.OrdinalIgnoreCase)) {
          key = key.Substring(0, key.Length - 1);
        }
        int keyIndex = key.LastIndexOf(@"\", StringComparison.OrdinalIgnoreCase);
        key = key.Substring(0, keyIndex);
        // With wow64 true, Registry.LocalMachine uses the view that matches the process bitness;
        // with false, the 64-bit view is forced.
        if(wow64) {
          RegistryKey swKey = Registry.LocalMachine.OpenSubKey(key, true);
          if(swKey != null) {
            string[] subKeyNames = swKey.GetSubKeyNames();
            if(subKeyNames.Length != 0) {
              foreach(String subKeyName in subKeyNames) {
                // Unlike DeleteUninstallKeysFromRegistry, names are compared case-sensitively
                // against the plain version string.
                if(subKeyName.Equals(SWX.VersionToUninstall)) {
                  swKey.DeleteSubKey(subKeyName, false);
                }
              }
              // Subkeys are read again after deleting; the parent is removed only when none
              // remain, and a parent that had no subkeys to begin with is kept.
              String[] subKey2Names = swKey.GetSubKeyNames();
              if(subKey2Names.Length == 0) {
                Registry.LocalMachine.DeleteSubKey(key);
              }
            }
            swKey.Close();
          }
        } else {
          RegistryKey softwareKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
          RegistryKey swKey = softwareKey.OpenSubKey(key, true);
          if(swKey != null) {
            string[] subKeyNames = swKey.GetSubKeyNames();
            if(subKeyNames.Length != 0) {
              foreach(string subKeyName in subKeyNames) {
                if(subKeyName.Equals(SWX.VersionToUninstall)) {
                  swKey.DeleteSubKey(subKeyName, false);
                }
              }
              String[] subKey2Names = swKey.GetSubKeyNames();
              if(subKey2Names.Length == 0) {
                softwareKey.DeleteSubKey(key);
              }
            }
            swKey.Close();
          }
        }
      } catch(Exception e) {
        Log.SWError(e);
      }
    }

    /// <summary>
    /// Writes the license server into the local machine registry
    /// </summary>
    public static void WriteLicServerToRegistry() {
      // Both host and port are required; if either is empty, the error goes to both logs and
      // nothing is written.
      if(string.IsNullOrEmpty(Dstv.LicServHost) || string.IsNullOrEmpty(Dstv.LicServPort)) {
        Log.SWError("License Server Host and/or Port is empty.");
        Log.InstallLog("ERROR: License Server Host and/or Port is empty.");
        return;
      }
      // Stored once at the root key that all SW and Dstv versions share, with value names taken
      // from LangStuff.
      string registryPath = DstvRegistry.RegistrySWRootPath;
      string entryName = LangStuff.GetVarValue("Server Regname");
      VeltaRio.WriteValueToRegistry(registryPath, entryName, Dstv.LicServHost, false, true, true, true);
      entryName = LangStuff.GetVarValue("Port Name");
      VeltaRio.WriteValueToRegistry(registryPath, entryName, Dstv.LicServPort, false, true, true, true);
    }
  }
}
