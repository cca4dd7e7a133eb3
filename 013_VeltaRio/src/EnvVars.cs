/*
 * Reads and writes application settings kept as NAME="value" lines in an NX environment file and
 * as values under the system Environment registry key. Each NXEnv property looks in the registry
 * first, falls back to the env file of the current NX version, and caches the first non-empty
 * result in a static field. WriteEnvVars writes these values back to the env file and deletes the
 * lines of most empty ones. The env file's location comes from a registry value per NX version or,
 * failing that, from NXInfo, which parses a separate info file of NAME=value lines. Every env-file
 * method rewrites the whole file through a temp copy on each call.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace VeltaRio
{
    public static class NXEnv
    {
        #region Fields and Properties

        /// <summary>
        /// Cache behind SSPReferenceSet. Once it is non-empty, the getter never replaces it with
        /// registry or file values; only the setter changes it. The other cache fields below follow
        /// the same rule.
        /// </summary>
        static string sspReferenceSet;

        /// <summary>
        /// Cache for SSPMetricTemplate. While it is null, the getter returns a built-in template
        /// name instead; an empty string set through the setter is returned as it stands.
        /// </summary>
        static string sspMetricTemplate;

        static string sspInchTemplate;

        static string sspAsmTemplate;

        static string sspLang;

        static string teamCenterNode;

        static string teamCenterItemType;

        /// <summary>
        /// Set to true by a getter when its value is found in the registry (for SSPLang and
        /// SSPTeamCenterNode, only a non-empty one). Nothing in this class resets it, so it records
        /// whether any setting has come from the registry rather than the env file.
        /// </summary>
        public static bool EnvVarUsed { get; set; }

        public static string ActivatedSSPVersion
        {
            // Reads the install-path variable from the env file registered for the current NX
            // version; it is an empty string when the file or line is missing.
            get => GetEnvVarForNXVersion(NX.NXVersion, sspInstallPathVarName);
            // Unlike the other properties, whose setters only change the cache, this setter writes
            // straight into the env file.
            set => WriteValueToEnvFile(GetEnvFilePathForNXVersion(NX.NXVersion), sspInstallPathVarName, value);
        }

        public static string SSPUGIIEnvFile
        {
            get
            {
                string ret = "";
                // UGII_ENV_FILE from the info file wins. Only when it is empty is the default
                // ugii_env.dat under UGII_BASE_DIR used, and with neither value the result is an
                // empty string.
                if (string.IsNullOrEmpty(NXInfo.GetVarFromNXInfoFile("UGII_ENV_FILE")))
                {
                    if (!string.IsNullOrEmpty(NXInfo.GetVarFromNXInfoFile("UGII_BASE_DIR")))
                    {
                        string path = Path.Combine(NXInfo.GetVarFromNXInfoFile("UGII_BASE_DIR"), @"UGII\ugii_env.dat");
                        if (File.Exists(path))
                        {
                            FileInfo fi = new FileInfo(path);
                            try
                            {
                                // The read-only flag is cleared so later rewrites can replace the
                                // file. A failure is only logged at debug level, and the path is
                                // still returned.
                                fi.IsReadOnly = false;
                            }
                            catch (Exception ex)
                            {
                                VeltaRio.Log.NXDebug(ex);
                            }
                        }
                        // The path is returned even when the file does not exist.
                        return path;
                    }
                }
                else
                {
                    string path = NXInfo.GetVarFromNXInfoFile("UGII_ENV_FILE");
                    if (File.Exists(path))
                    {
                        FileInfo fi = new FileInfo(path);
                        try
                        {
                            fi.IsReadOnly = false;
                        }
                        catch (Exception ex)
                        {
                            VeltaRio.Log.NXDebug(ex);
                        }
                    }
                    return path;
                }
                return ret;
            }
        }

        public static string SSPReferenceSet
        {
            get
            {
                // A null result means no registry value, so the env file is consulted. Any
                // non-null result, even an empty one, counts as a registry hit and sets
                // EnvVarUsed.
                string ret = VeltaRio.ReadValueFromRegistry(envVarLocation, referenceSetVarName, true);
                if (ret == null)
                {
                    ret = GetEnvVarForNXVersion(NX.NXVersion, referenceSetVarName);
                }
                else
                {
                    EnvVarUsed = true;
                }
                // Only an empty cache is filled, so the first non-empty value found sticks. Later
                // changes in the registry or the file are not picked up.
                if (string.IsNullOrEmpty(sspReferenceSet))
                {
                    if (!string.IsNullOrEmpty(ret))
                        sspReferenceSet = ret;
                }
                return sspReferenceSet;
            }
            set => sspReferenceSet = value;
        }

        public static string SSPMetricTemplate
        {
            get
            {
                string ret = VeltaRio.ReadValueFromRegistry(envVarLocation, metricTemplateVarName, true);
                if (ret == null)
                {
                    ret = GetEnvVarForNXVersion(NX.NXVersion, metricTemplateVarName);
                }
                else
                {
                    EnvVarUsed = true;
                }
                // The field starts empty, so a stored value fills it; without one the default is
                // returned.
                if (string.IsNullOrEmpty(sspMetricTemplate))
                {
                    if (!string.IsNullOrEmpty(ret))
                        sspMetricTemplate = ret;
                }
                // Example: with nothing in the registry or the env file, the cache stays null and
                // "model-plain-1-mm-template" is returned.
                return sspMetricTemplate ?? "model-plain-1-mm-template";
            }
            set => sspMetricTemplate = value;
        }

        public static string SSPInchTemplate
        {
            get
            {
                string ret = VeltaRio.ReadValueFromRegistry(envVarLocation, inchTemplateVarName, true);
                if (ret == null)
                {
                    ret = GetEnvVarForNXVersion(NX.NXVersion, inchTemplateVarName);
                }
                else
                {
                    EnvVarUsed = true;
                }
                if (string.IsNullOrEmpty(sspInchTemplate))
                {
                    if (!string.IsNullOrEmpty(ret))
                        sspInchTemplate = ret;
                }
                // Same fallback as the metric template, here with the inch template name.
                return sspInchTemplate ?? "model-plain-1-inch-template";
            }
            set => sspInchTemplate = value;
        }

        public static string SSPAsmTemplate
        {
            get
            {
                string ret = VeltaRio.ReadValueFromRegistry(envVarLocation, asmTemplateVarName, true);
                if (ret == null)
                {
                    ret = GetEnvVarForNXVersion(NX.NXVersion, asmTemplateVarName);
                }
                else
                {
                    EnvVarUsed = true;
                }
                if (string.IsNullOrEmpty(sspAsmTemplate))
                {
                    if (!string.IsNullOrEmpty(ret))
                        sspAsmTemplate = ret;
                }
                return sspAsmTemplate;
            }
            set => sspAsmTemplate = value;
        }

        public static string SSPLang
        {
            get
            {
                string ret = VeltaRio.ReadValueFromRegistry(envVarLocation, sspLangVarName, true);
                // Unlike the reference-set getter, an empty registry value also falls through to
                // the env file and does not set EnvVarUsed.
                if (string.IsNullOrEmpty(ret))
                {
                    ret = GetEnvVarForNXVersion(NX.NXVersion, sspLangVarName);
                }
                else
                {
                    EnvVarUsed = true;
                }
                if (string.IsNullOrEmpty(sspLang))
                {
                    if (!string.IsNullOrEmpty(ret))
                        sspLang = ret;
                }
                return sspLang;
            }
            set => sspLang = value;
        }

        public static string SSPTeamCenterNode
        {
            get
            {
                string ret = VeltaRio.ReadValueFromRegistry(envVarLocation, teamCenterNodeVarName, true);
                // Same empty-as-missing rule as SSPLang.
                if (string.IsNullOrEmpty(ret))
                {
                    ret = GetEnvVarForNXVersion(NX.NXVersion, teamCenterNodeVarName);
                }
                else
                {
                    EnvVarUsed = true;
                }
                if (string.IsNullOrEmpty(teamCenterNode))
                {
                    if (!string.IsNullOrEmpty(ret))
                        teamCenterNode = ret;
                }
                return teamCenterNode;
            }
            set => teamCenterNode = value;
        }

        public static string SSPTeamCenterItemType
        {
            get
            {
                string ret = VeltaRio.ReadValueFromRegistry(envVarLocation, teamCenterItemTypeVarName, true);
                // The null-only check again. An empty registry value counts as found, so the file
                // is not read and the cache stays unfilled.
                if (ret == null)
                {
                    ret = GetEnvVarForNXVersion(NX.NXVersion, teamCenterItemTypeVarName);
                }
                else
                {
                    EnvVarUsed = true;
                }
                if (string.IsNullOrEmpty(teamCenterItemType))
                {
                    if (!string.IsNullOrEmpty(ret))
                        teamCenterItemType = ret;
                }
                return teamCenterItemType;
            }
            set => teamCenterItemType = value;
        }

        /// <summary>
        /// Each name serves both as a registry value name and as a key in the env file.
        /// </summary>
        const string referenceSetVarName = "KL_NX_APPLICATION_REFERENCESET";
        /// <summary>
        /// This name has no property of its own; it appears only in the delete lists.
        /// </summary>
        const string templateVarName = "KL_NX_APPLICATION_TEMPLATE";
        const string metricTemplateVarName = "KL_NX_APPLICATION_METRIC_TEMPLATE";
        const string inchTemplateVarName = "KL_NX_APPLICATION_ENGLISH_TEMPLATE";
        const string asmTemplateVarName = "KL_NX_APPLICATION_ASMTEMPLATE";
        const string sspLangVarName = "KL_NX_APPLICATION_LANG";
        const string teamCenterNodeVarName = "KL_NX_APPLICATION_FOLDERNAME";
        const string teamCenterItemTypeVarName = "KL_NX_APPLICATION_ITEMTYPE";
        const string sspInstallPathVarName = "KL_NX_APPLICATION_PATH";
        /// <summary>
        /// Subkey of the system environment variables. DeleteEnvVarKeyFromRegistry opens it under
        /// HKLM after dropping the trailing backslash.
        /// </summary>
        const string envVarLocation = @"SYSTEM\CurrentControlSet\Control\Session Manager\Environment\";

        /// <summary>
        /// Names removed by DeleteAllEnvVarsFromEnvFile. The metric and inch template names are not
        /// listed, so their lines survive that method.
        /// </summary>
        private static readonly string[] allEnvVars =
        {
        referenceSetVarName,
        templateVarName,
        asmTemplateVarName,
        sspLangVarName,
        teamCenterNodeVarName,
        teamCenterItemTypeVarName,
        sspInstallPathVarName
    };

        #endregion
        #region Functions To Write Values

        public static void WriteEnvVars(bool withApplicationPath)
        {
            // The SSP registry folder for this NX and SSP version is cut at its last backslash to
            // get its parent key. UGII_ENV_FILE is stored there when withApplicationPath is set.
            string regFolderPath = string.Format(CultureInfo.InvariantCulture,
                NXRegistry.SSPRegFolderPathTemplate, NX.NXVersion, NX.SSPVersion);
            string sspUgiiEnvFileRegFolderPath =
                regFolderPath.Substring(0, regFolderPath.LastIndexOf(@"\", StringComparison.OrdinalIgnoreCase));
            string infoFileEnvPath = GetEnvFilePathForNXVersion(NX.NXVersion);
            string ugiiEnvPath = SSPUGIIEnvFile;
            // The env file registered in the registry is preferred over the one derived from the
            // info file. With neither, the user gets a message and nothing is written.
            string path = null;
            if (!string.IsNullOrEmpty(infoFileEnvPath))
                path = infoFileEnvPath;
            else if (!string.IsNullOrEmpty(ugiiEnvPath))
                path = ugiiEnvPath;
            else
            {
                MessageBox.Show(@"Keine Info Datei. -> Abbruch.");
                return;
            }
            // When SkipPermissionCheck is on and the file is reported unwritable (0), only
            // warnings are logged and no setting is written. When SkipPermissionCheck is off, this
            // check is not made at all.
            if (VeltaRio.SkipPermissionCheck && CheckFilePermissions.CheckWritePerm(path) == 0)
            {
                VeltaRio.Log.InstallLog("WARNING: UGII Env File not writable but permission check skipped. Continued installation without writing to UGII Env File.");
                VeltaRio.Log.NXDebug("WARNING: UGII Env File not writable but permission check skipped. Continued installation without writing to UGII Env File.");
            }
            else
            {
                // Each setting is read through its property getter, so the registry and file
                // lookups run again. An empty setting is deleted instead, from the file found via
                // the registry, which may not be path when the info-file fallback was taken.
                if (!string.IsNullOrEmpty(SSPReferenceSet))
                    WriteValueToEnvFile(path, referenceSetVarName, SSPReferenceSet);
                else
                    DeleteEnvVarFromEnvFile(NX.NXVersion, referenceSetVarName);
                if (!string.IsNullOrEmpty(SSPMetricTemplate))
                    WriteValueToEnvFile(path, metricTemplateVarName, SSPMetricTemplate);
                else
                    DeleteEnvVarFromEnvFile(NX.NXVersion, metricTemplateVarName);
                if (!string.IsNullOrEmpty(SSPInchTemplate))
                    WriteValueToEnvFile(path, inchTemplateVarName, SSPInchTemplate);
                else
                    DeleteEnvVarFromEnvFile(NX.NXVersion, inchTemplateVarName);
                if (!string.IsNullOrEmpty(SSPAsmTemplate))
                    WriteValueToEnvFile(path, asmTemplateVarName, SSPAsmTemplate);
                else
                    DeleteEnvVarFromEnvFile(NX.NXVersion, asmTemplateVarName);
                // These two use the backing fields, not the properties. They are therefore written
                // only if their properties were read or set earlier; otherwise their lines are
                // deleted.
                if (!string.IsNullOrEmpty(teamCenterNode))
                    WriteValueToEnvFile(path, teamCenterNodeVarName, teamCenterNode);
                else
                    DeleteEnvVarFromEnvFile(NX.NXVersion, teamCenterNodeVarName);
                if (!string.IsNullOrEmpty(teamCenterItemType))
                    WriteValueToEnvFile(path, teamCenterItemTypeVarName, teamCenterItemType);
                else
                    DeleteEnvVarFromEnvFile(NX.NXVersion, teamCenterItemTypeVarName);
                // Registering path as UGII_ENV_FILE lets GetEnvFilePathForNXVersion find this file
                // later; the install path is then written into it.
                if (withApplicationPath)
                {
                    VeltaRio.WriteValueToRegistry(sspUgiiEnvFileRegFolderPath, "UGII_ENV_FILE", path, false, true);
                    WriteValueToEnvFile(path, sspInstallPathVarName, NX.SSPInstallPath);
                }
                // The language is only added or updated here. An empty language leaves any
                // existing line in place.
                if (!string.IsNullOrEmpty(SSPLang))
                {
                    WriteValueToEnvFile(path, sspLangVarName, SSPLang);
                }
            }
        }

        /// <summary>
        /// Builds a batch script of reg add and reg delete commands that set or remove the same
        /// variables under the system environment key, and returns the script's path. Nothing is
        /// executed here.
        /// </summary>
        [Obsolete]
        static string SSPCreateEnvVarBatch(bool withInstallPath)
        {
            const string regPart = @"HKLM\" + envVarLocation;
            // The trailing backslash of envVarLocation is dropped before the key is quoted into
            // the commands.
            string worker = regPart;
            if (worker.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
                worker = worker.Substring(0, worker.Length - 1);

            // {0} is the variable name and {1} the value. /f skips the confirmation prompt, and
            // 2>nul hides the error when a value to delete is absent.
            string setVarCommand = "reg add \"" + worker + "\" /t REG_SZ /v \"{0}\" /d \"{1}\" /f";
            string deleteVarCommand = "reg delete \"" + worker + "\" /v \"{0}\" /f 2>nul";

            string appPath_value = "";
            if (withInstallPath)
            {
                appPath_value = string.IsNullOrEmpty(NX.SSPInstallPath) ? "" : NX.SSPInstallPath;
                if (appPath_value.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
                    appPath_value += @"\";
                else
                {
                    if (appPath_value.Length > 0)
                        appPath_value += @"\\";
                }
            }

            // Each replacement goes through the property setter, so the escaped text also replaces
            // the cached value that later readers see.
            if (!string.IsNullOrEmpty(SSPReferenceSet))
            {
                // Mit doppeltem Anführungszeichen escapen
                SSPReferenceSet = SSPReferenceSet.Replace("\\\"", "\\\"\"");
            }
            if (!string.IsNullOrEmpty(SSPMetricTemplate))
            {
                // Mit doppeltem Anführungszeichen escapen
                SSPMetricTemplate = SSPMetricTemplate.Replace("\\\"", "\\\"\"");
            }
            if (!string.IsNullOrEmpty(SSPInchTemplate))
            {
                // Mit doppeltem Anführungszeichen escapen
                SSPInchTemplate = SSPInchTemplate.Replace("\\\"", "\\\"\"");
            }
            if (!string.IsNullOrEmpty(SSPLang))
            {
                // Mit doppeltem Anführungszeichen escapen
                SSPLang = SSPLang.Replace("\\\"", "\\\"\"");
            }
            if (!string.IsNullOrEmpty(teamCenterNode))
            {
                // Mit doppeltem Anführungszeichen escapen
                teamCenterNode = teamCenterNode.Replace("\\\"", "\\\"\"");
            }
            if (!string.IsNullOrEmpty(teamCenterItemType))
            {
                // Mit doppeltem Anführungszeichen escapen
                teamCenterItemType = teamCenterItemType.Replace("\\\"", "\\\"\"");
            }
            // The first six entries are always a set or a delete command. The last two give a
            // delete for an empty install path when one was requested, a set for a non-empty one,
            // and nothing when withInstallPath is false.
            string[] arrCommands =
            {
            string.IsNullOrEmpty(SSPReferenceSet) ?
                    string.Format(CultureInfo.InvariantCulture, deleteVarCommand, referenceSetVarName) :
                    string.Format(CultureInfo.InvariantCulture, setVarCommand, referenceSetVarName, SSPReferenceSet),

                    string.IsNullOrEmpty(SSPMetricTemplate) ?
                    string.Format(CultureInfo.InvariantCulture, deleteVarCommand, metricTemplateVarName) :
                    string.Format(CultureInfo.InvariantCulture, setVarCommand, metricTemplateVarName, SSPMetricTemplate),

                    string.IsNullOrEmpty(SSPInchTemplate) ?
                    string.Format(CultureInfo.InvariantCulture, deleteVarCommand, inchTemplateVarName) :
                    string.Format(CultureInfo.InvariantCulture, setVarCommand, inchTemplateVarName, SSPInchTemplate),

                    string.IsNullOrEmpty(SSPLang) ?
                    string.Format(CultureInfo.InvariantCulture, deleteVarCommand, sspLangVarName) :
                    string.Format(CultureInfo.InvariantCulture, setVarCommand, sspLangVarName, SSPLang),

                    string.IsNullOrEmpty(teamCenterNode) ?
                    string.Format(CultureInfo.InvariantCulture, deleteVarCommand, teamCenterNodeVarName) :
                    string.Format(CultureInfo.InvariantCulture, setVarCommand, teamCenterNodeVarName, teamCenterNode),

                    string.IsNullOrEmpty(teamCenterItemType) ?
                    string.Format(CultureInfo.InvariantCulture, deleteVarCommand, teamCenterItemTypeVarName) :
                    string.Format(CultureInfo.InvariantCulture, setVarCommand, teamCenterItemTypeVarName, teamCenterItemType),

                    string.IsNullOrEmpty(appPath_value) & withInstallPath ?
                    string.Format(CultureInfo.InvariantCulture, deleteVarCommand, sspInstallPathVarName) :
                    "",
                    string.IsNullOrEmpty(appPath_value) ? "" : string.Format(CultureInfo.InvariantCulture, setVarCommand, sspInstallPathVarName, appPath_value),
        };
            // Blank entries are removed so they do not become empty lines in the script.
            arrCommands = arrCommands.Where(x => !string.IsNullOrEmpty(x)).ToArray();
            if (arrCommands is object && arrCommands.Length != 0)
            {
                // The script goes to a Zenledex folder under the user's Documents and overwrites
                // any earlier script; pause keeps the console open after the commands run.
                string scriptPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Zenledex";
                if (!Directory.Exists(scriptPath)) Directory.CreateDirectory(scriptPath);
                scriptPath += @"\AllaRel_parametric_envVars.bat";
                using (Stream s = File.Open(scriptPath, FileMode.Create))
                {
                    using (var sw = new StreamWriter(s))
                    {
                        sw.WriteLine("@echo off");
                        foreach (string cmd in arrCommands)
                        {
                            sw.WriteLine(cmd);
                        }
                        sw.WriteLine("pause");
                    }
                }

                return scriptPath;
            }

            return "";
        }

        #endregion

        #region Generic Registry & Env File Access Methods

        public static string GetEnvFilePathForNXVersion(string forNXVersion)
        {
            // Formats the registry template with an empty SSP version, then reads UGII_ENV_FILE
            // from the parent key.
            string regFolderPath = string.Format(CultureInfo.InvariantCulture,
                NXRegistry.SSPRegFolderPathTemplate, forNXVersion, "");
            string sspUgiiEnvFileRegFolderPath =
                regFolderPath.Substring(0, regFolderPath.LastIndexOf(@"\", StringComparison.OrdinalIgnoreCase));
            string ret = VeltaRio.ReadValueFromRegistry(sspUgiiEnvFileRegFolderPath, "UGII_ENV_FILE", false);
            // When the value is missing or empty, an error is logged and null is returned, so
            // callers must handle null.
            if (!string.IsNullOrEmpty(ret))
                return ret;
            VeltaRio.Log.NXError(string.Format(CultureInfo.InvariantCulture,
                "'GetEnvFilePathForNXVersion' : Ort der Env-Var-Datei für NX-Version '{0}' wurde nicht in Registry gefunden.", forNXVersion));
            return null;
        }

        public static string GetEnvVarForNXVersion(string forNXVersion, string envVar)
        {
            string envVarFilePath = GetEnvFilePathForNXVersion(forNXVersion);
            // The skipped length covers the name plus one separator character such as '='. For
            // example, KL_NX_APPLICATION_LANG="de" yields "de", and then de once the quotes are
            // stripped.
            int envVarLength = envVar.Length + 1;
            // A null path from the lookup fails File.Exists, so the method returns an empty
            // string.
            if (File.Exists(envVarFilePath))
            {
                using (StreamReader sr = new StreamReader(envVarFilePath))
                {
                    while (sr.ReadLine() is string line)
                    {
                        string ret = line;
                        // Matching is by prefix and ignores case. Comment lines starting with #
                        // never match because they do not start with the name.
                        if (!line.StartsWith(envVar, StringComparison.OrdinalIgnoreCase)) continue;

                        ret = ret.Substring(envVarLength);
                        // Quotes are stripped only when present at both ends; an unquoted value is
                        // returned as it stands.
                        return ret.StartsWith("\"", StringComparison.OrdinalIgnoreCase) && ret.EndsWith("\"", StringComparison.OrdinalIgnoreCase) ? ret.Substring(1, ret.Length - 2) : ret;
                    }
                }
            }
            return "";
        }

        public static void WriteValueToEnvFile(string envFile, string envVar, string value)
        {
            // The same permission gate as in WriteEnvVars: with SkipPermissionCheck on and no
            // write permission, only warnings are logged.
            if (VeltaRio.SkipPermissionCheck && CheckFilePermissions.CheckWritePerm(envFile) == 0)
            {
                VeltaRio.Log.InstallLog("WARNING: UGII Env File not writable but permission check skipped. Continued installation without writing to UGII Env File.");
                VeltaRio.Log.NXDebug("WARNING: UGII Env File not writable but permission check skipped. Continued installation without writing to UGII Env File.");
            }
            else
            {
                // Each end is checked separately. abc becomes "abc", and "abc gains only the
                // closing quote.
                string quotedValue = value;
                if (!quotedValue.StartsWith("\"", StringComparison.OrdinalIgnoreCase))
                {
                    quotedValue = "\"" + quotedValue;
                }
                if (!quotedValue.EndsWith(@"""", StringComparison.OrdinalIgnoreCase))
                {
                    quotedValue += @"""";
                }
                if (File.Exists(envFile))
                {
                    // The new content goes to a temp file first and replaces the env file only
                    // after both streams are closed.
                    string tempFile = Path.GetTempFileName();

                    using (StreamReader reader = new StreamReader(envFile))
                    {
                        using (StreamWriter writer = new StreamWriter(tempFile))
                        {
                            while (reader.ReadLine() is string line)
                            {
                                // Non-comment lines that contain envVar anywhere, compared
                                // case-sensitively, are dropped; every other line is copied.
                                if (!line.Contains(envVar) || line.StartsWith("#", StringComparison.OrdinalIgnoreCase))
                                {
                                    writer.WriteLine(line);
                                }
                                // The new assignment is written after each line containing the
                                // marker text, matched case-insensitively. A file without the
                                // marker ends up with the old assignment removed and none written.
                                if (line.ToLower(CultureInfo.InvariantCulture).Contains("override any variables here"))
                                {
                                    writer.WriteLine(envVar + "=" + quotedValue);
                                    VeltaRio.Log.InstallLog(string.Format(CultureInfo.InvariantCulture,
                                        LangStuff.GetText(47), envVar, envFile));
                                }
                            }
                        }
                    }
                    // Deleting first frees the name so the temp file can be moved into place.
                    File.Delete(envFile);
                    File.Move(tempFile, envFile);
                }
                else
                {
                    // A missing file is logged as a failure, and nothing is thrown.
                    VeltaRio.Log.InstallLog("FAILED: Write values to UGII Env File. See Log file for error(s).");
                    VeltaRio.Log.NXError(string.Format(CultureInfo.InvariantCulture, "'WriteValueToEnvFile' : Env-Datei '{0}' wurde nicht gefunden.", envFile));
                }
            }
        }

        public static void DeleteEnvVarFromEnvFile(string forNXVersion, string envVar)
        {
            // The path is resolved through the registry only, not through the info-file fallback
            // that WriteEnvVars can use.
            string envFile = GetEnvFilePathForNXVersion(forNXVersion);
            if (!string.IsNullOrEmpty(envFile))
            {
                if (File.Exists(envFile))
                {
                    string tempFile = Path.GetTempFileName();

                    using (StreamReader reader = new StreamReader(envFile))
                    {
                        using (StreamWriter writer = new StreamWriter(tempFile))
                        {
                            while (reader.ReadLine() is string line)
                            {
                                // Removes every line containing envVar, compared case-sensitively,
                                // including comment lines, unlike WriteValueToEnvFile.
                                if (!line.Contains(envVar))
                                {
                                    writer.WriteLine(line);
                                }
                            }
                        }
                    }
                    File.Delete(envFile);
                    File.Move(tempFile, envFile);
                }
                else
                {
                    VeltaRio.Log.NXError(string.Format(CultureInfo.InvariantCulture, "'DeleteEnvVarFromEnvFile' : Env-Datei '{0}' für NX Version '{1}' wurde nicht gefunden.", envFile, forNXVersion));
                }
            }
            else
            {
                VeltaRio.Log.NXError(string.Format(CultureInfo.InvariantCulture, "'DeleteEnvVarFromEnvFile' : Pfad zur Env-Datei für NX Version '{0}' wurde nicht gefunden.", forNXVersion));
            }
        }

        public static void DeleteAllEnvVarsFromEnvFile(string forNXVersion)
        {
            // Runs one full read-and-rewrite pass per name and resolves the path again each time.
            // A missing path or file is therefore logged once for each of the seven names.
            for (int i = 0; i < allEnvVars.Length; i++)
            {
                string envFile = GetEnvFilePathForNXVersion(forNXVersion);
                if (!string.IsNullOrEmpty(envFile))
                {
                    if (File.Exists(envFile))
                    {
                        string tempFile = Path.GetTempFileName();

                        using (StreamReader reader = new StreamReader(envFile))
                        {
                            using (StreamWriter writer = new StreamWriter(tempFile))
                            {
                                while (reader.ReadLine() is string line)
                                {
                                    if (!line.Contains(allEnvVars[i]))
                                    {
                                        writer.WriteLine(line);
                                    }
                                }
                            }
                        }
                        File.Delete(envFile);
                        File.Move(tempFile, envFile);
                    }
                    else
                    {
                        VeltaRio.Log.NXError(string.Format(CultureInfo.InvariantCulture, "'DeleteEnvVarFromEnvFile' : Env-Datei '{0}' für NX Version '{1}' wurde nicht gefunden.", envFile, forNXVersion));
                    }
                }
                else
                {
                    VeltaRio.Log.NXError(string.Format(CultureInfo.InvariantCulture, "'DeleteEnvVarFromEnvFile' : Pfad zur Env-Datei für NX Version '{0}' wurde nicht gefunden.", forNXVersion));
                }
            }
        }

        /// <summary>
        /// Deletes the value whose name equals key exactly and case-sensitively; other values under
        /// the key are left untouched.
        /// </summary>
        public static void DeleteEnvVarKeyFromRegistry(string key)
        {
            try
            {
                string regPath = envVarLocation;
                // Leading and trailing backslashes are stripped to form a plain subkey path;
                // envVarLocation has only the trailing one.
                if (regPath[0].ToString().Equals(@"\"))
                {
                    regPath = regPath.Remove(0, 1);
                }
                if (regPath.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
                {
                    regPath = regPath.Substring(0, regPath.Length - 1);
                }
                // CreateSubKey opens the key for writing and creates it if absent. Without write
                // access to HKLM it throws, and the catch below logs a failure instead of passing
                // the error on.
                using (RegistryKey destReg = Registry.LocalMachine.CreateSubKey(regPath))
                {
                    string[] regKeys = destReg.GetValueNames();
                    if (regKeys is object && regKeys.Length != 0)
                    {
                        foreach (string keyName in regKeys)
                        {
                            if (keyName.Equals(key))
                            {
                                destReg.DeleteValue(keyName);
                                VeltaRio.Log.InstallLog(string.Format(CultureInfo.InvariantCulture,
                                    LangStuff.GetText(46), key));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                VeltaRio.Log.InstallLog("FAILED: Delete Env variable from registry. See Log file for error(s).");
                VeltaRio.Log.Error(ex);
            }
        }

        /// <summary>
        /// Each property getter reads these registry values before the env file, so a leftover
        /// value would keep overriding the file. The metric and inch template names are not removed
        /// here.
        /// </summary>
        public static void SSPDeleteOldEnvVars(bool withApplicationPath)
        {
            DeleteEnvVarKeyFromRegistry(sspLangVarName);
            DeleteEnvVarKeyFromRegistry(templateVarName);
            DeleteEnvVarKeyFromRegistry(asmTemplateVarName);
            DeleteEnvVarKeyFromRegistry(referenceSetVarName);
            DeleteEnvVarKeyFromRegistry(teamCenterItemTypeVarName);
            DeleteEnvVarKeyFromRegistry(teamCenterNodeVarName);
            if (withApplicationPath)
                DeleteEnvVarKeyFromRegistry(sspInstallPathVarName);
        }

        #endregion
    }
    /// <summary>
    /// Reads NAME=value settings from the info file at NX.AllaRelInfoFile and derives
    /// custom-directory file paths from them.
    /// </summary>
    public static class NXInfo
    {
        public static string GetVarFromNXInfoFile(string varName)
        {
            string strLine, varKey = varName;
            // The name plus one separator character is cut from the matched line; the first line
            // starting with the name, ignoring case, wins.
            int varKeyLength = varName.Length + 1;

            if (File.Exists(NX.AllaRelInfoFile))
            {
                StreamReader streamReader = new StreamReader(NX.AllaRelInfoFile);

                while ((strLine = streamReader.ReadLine()) != null)
                {
                    if (strLine.StartsWith(varKey, StringComparison.OrdinalIgnoreCase))
                    {
                        // The literal text \n\r becomes a real line break and forward slashes
                        // become backslashes before the name is cut off. For example,
                        // UGII_BASE_DIR=C:/apps/nx gives C:\apps\nx.
                        string val = strLine.Replace(@"\n\r", Environment.NewLine);
                        val = val.Replace(@"/", @"\");
                        // The reader is not in a using block, so it is closed by hand on both
                        // return paths.
                        streamReader.Close();
                        return val.Remove(0, varKeyLength);
                    }
                }
                streamReader.Close();
                return "";
            }
            else
            {
                // A missing info file is logged as an error and gives an empty string, the same as
                // an absent variable.
                VeltaRio.Log.NXError(string.Format(CultureInfo.InvariantCulture,
                    "'GetVarFromNXInfoFile' : NX Info Datei '{0}' wurde nicht gefunden.", NX.AllaRelInfoFile));
                return "";
            }
        }

        public static string GetCustomDirFilePath()
        {
            string ret = "";

            // Tries UGII_CUSTOM_DIRECTORY_FILE, then UGII_UG_CUSTOM_DIRECTORY_FILE, then the
            // default under UGII_BASE_DIR, and returns the first non-empty path. The helpers
            // return a path whether or not the file exists or is writable, so the error below is
            // logged only when all three are empty.
            ret = GetCustomDirFromNXInfo();

            if (!string.IsNullOrEmpty(ret))
                return ret;
            ret = GetUGCustomDirFromNXInfo();
            if (!string.IsNullOrEmpty(ret))
                return ret;
            ret = GetGeneratedCustomDirFromNXInfo();
            if (!string.IsNullOrEmpty(ret))
                return ret;
            else
            {
                VeltaRio.Log.NXError("No writable Custom Dir File found.");
                return ret;
            }
        }

        public static string GetCustomDirFromNXInfo()
        {
            string ret = "";
            // The info file is scanned twice, once for the test and once for the value.
            if (!string.IsNullOrEmpty(GetVarFromNXInfoFile("UGII_CUSTOM_DIRECTORY_FILE")))
            {
                ret = GetVarFromNXInfoFile("UGII_CUSTOM_DIRECTORY_FILE");
                if (File.Exists(ret))
                {
                    FileInfo fi = new FileInfo(ret);
                    try
                    {
                        // For an existing file the read-only flag is cleared, and failures are
                        // logged at debug level. The write check (1 means writable) only adds a
                        // debug log and never changes the returned path.
                        fi.IsReadOnly = false;
                    }
                    catch (Exception ex)
                    {
                        VeltaRio.Log.NXDebug(ex);
                    }
                    if (CheckFilePermissions.CheckWritePerm(ret) == 1)
                    {
                        VeltaRio.Log.NXDebug("Custom Dir File : '" + ret + "'.");
                    }
                }
            }
            return ret;
        }

        public static string GetUGCustomDirFromNXInfo()
        {
            string ret = "";
            // Same steps as GetCustomDirFromNXInfo, for UGII_UG_CUSTOM_DIRECTORY_FILE.
            if (!string.IsNullOrEmpty(GetVarFromNXInfoFile("UGII_UG_CUSTOM_DIRECTORY_FILE")))
            {
                ret = GetVarFromNXInfoFile("UGII_UG_CUSTOM_DIRECTORY_FILE");
                if (File.Exists(ret))
                {
                    FileInfo fi = new FileInfo(ret);
                    try
                    {
                        fi.IsReadOnly = false;
                    }
                    catch (Exception ex)
                    {
                        VeltaRio.Log.NXDebug(ex);
                    }
                    if (CheckFilePermissions.CheckWritePerm(ret) == 1)
                    {
                        VeltaRio.Log.NXDebug("Custom Dir File : '" + ret + "'.");
                    }
                }
            }
            return ret;
        }

        public static string GetGeneratedCustomDirFromNXInfo()
        {
            string ret = "";
            if (!string.IsNullOrEmpty(GetVarFromNXInfoFile("UGII_BASE_DIR")))
            {
                ret = Path.Combine(GetVarFromNXInfoFile("UGII_BASE_DIR"), @"ugii\menus\custom_dirs.dat");
                if (File.Exists(ret))
                {
                    FileInfo fi = new FileInfo(ret);
                    try
                    {
                        fi.IsReadOnly = false;
                    }
                    catch (Exception ex)
                    {
                        VeltaRio.Log.NXDebug(ex);
                    }
                    if (CheckFilePermissions.CheckWritePerm(ret) == 1)
                    {
                        VeltaRio.Log.NXDebug("Custom Dir File : '" + ret + "'.");
                    }
                }
            }

            return ret;
        }
    }
}
