#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;

using Microsoft.Win32;
using Timer = System.Windows.Forms.Timer;

#endregion

namespace VeltaRio
{
    /// <summary>
    /// Class with program specific attributes
    /// </summary>
internal class VeltaRio
{
    #region fields (ungrouped)
    
        /// <summary>
        /// Version number of installer program
        /// </summary>
    public static string InstProgramVersion
    {
      get {
        var ver = Assembly.GetExecutingAssembly().GetName().Version;
        bool secondDigit = false;
        return ver.Major.ToString() + "." + ver.Minor.ToString() + "." + ver.Build.ToString();
        }
    }

    public static bool NoVersionsAvailable { get; set; } = false;

    public static bool NoSWVersionsAvailable { get; set; } = false;

    string systemEngLang;

    /// <summary>
    /// Registry path for uninstall info for DalroNo and other products
    /// </summary>
    public static string UninstallRegistryPath
    {
        get
        {
            return uninstallRegistryPath;
        }
    }

    private const string uninstallRegistryPath = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\";

    public static LogHandler Log { get; private set; }

    /// <summary>
    /// Boolean which indicates wheter the program is used as an update installer or not
    /// </summary>
    public static bool IsUpdateInst { get; set; } = false;

    public static bool IsFreshInst { get; set; } = false;

    /// <summary>
    /// Version number to be overwritten
    /// </summary>
    public static string VersionToOverwrite { get; set; }

    /// <summary>
    /// Subpath in registry
    /// </summary>
    public const string registrySubpath1 = @"\Zenledex GmbH";

    /// <summary>
    /// Subpath in registry
    /// </summary>
    public const string registrySubpath2 = @"\KLls";

    /// <summary>
    /// Boolean which indicates whether a batch file has been created or not
    /// </summary>
    [Obsolete]
    bool CreateBatch { get; }

    /// <summary>
    /// Explicitly gets and trims the current system language in English lower case.
    /// </summary>
    private string SystemEngLang
    {
        get
        {
            var cultureInfo = CultureInfo.CurrentUICulture;
            string englname = cultureInfo.EnglishName.ToLower(CultureInfo.InvariantCulture);
            int bracketPos = englname.IndexOf("(", StringComparison.OrdinalIgnoreCase) - 1;
            // Takes the text before " (" in the English culture name, so "german (germany)" yields
            // "german". A neutral culture such as "german" has no bracket, IndexOf gives -1, the
            // start index becomes -2 and Substring throws.
            systemEngLang = englname.Substring(0, bracketPos);
            return systemEngLang;
        }
    }

    [Obsolete]
    bool InstallBoth
    {
        get
        {
            return installBoth;
        }
        set
        {
            installBoth = value;
            Log.Debug("installBoth = " + installBoth.ToString(CultureInfo.InvariantCulture));
        }
    }

    bool installBoth = false;

    #region locked

        /// <summary>
        /// nx locked
        /// </summary>
    public const bool NXLocked = true;

        /// <summary>
        /// If this is the beta version
        /// </summary>
    public const bool IsBeta = false;

        /// <summary>
        /// Form element
        /// </summary>
    public static VeltaRioFrm KLForm;

        /// <summary>
        /// If the admin privileges check should be skipped
        /// </summary>
    public static bool SkipPermissionCheck = false;

    #endregion locked

    #endregion fields (ungrouped)

    #region methods (c'tor first, then rest)

    /// <summary>
    /// Constructor for VeltaRio class
    /// </summary>
    public VeltaRio()
    {

        // Registered before the first LogHandler and LangStuff use so that any assembly the
        // runtime cannot locate is looked for in the "libs" folder under the current directory.
        AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);

        // initialize instance with standard values first
        Log = new LogHandler(true, true, true, true, true, true, true, true);

        // if There are custom Config File settings, use these instead
        string nxDebugLogging = LangStuff.GetVarValue("nxDebugLogging");
        string swDebugLogging = LangStuff.GetVarValue("swDebugLogging");
        string nxErrorLogging = LangStuff.GetVarValue("nxErrorLogging");
        string swErrorLogging = LangStuff.GetVarValue("swErrorLogging");
        string errorDebug = LangStuff.GetVarValue("errorDebug");
        string warnDebug = LangStuff.GetVarValue("warnDebug");
        string infoDebug = LangStuff.GetVarValue("infoDebug");
        string debugDebug = LangStuff.GetVarValue("debugDebug");

        try
        {
            // Convert.ToBoolean accepts only "True" or "False", ignoring case and surrounding
            // white space, and treats null as false. Any other text for any one of the eight
            // settings throws, and every flag falls back to true together.
            bool nxDebugLogging2 = Convert.ToBoolean(nxDebugLogging, CultureInfo.InvariantCulture);
            bool swDebugLogging2 = Convert.ToBoolean(swDebugLogging, CultureInfo.InvariantCulture);
            bool nxErrorLogging2 = Convert.ToBoolean(nxErrorLogging, CultureInfo.InvariantCulture);
            bool swErrorLogging2 = Convert.ToBoolean(swErrorLogging, CultureInfo.InvariantCulture);
            bool errorDebug2 = Convert.ToBoolean(errorDebug, CultureInfo.InvariantCulture);
            bool warnDebug2 = Convert.ToBoolean(warnDebug, CultureInfo.InvariantCulture);
            bool infoDebug2 = Convert.ToBoolean(infoDebug, CultureInfo.InvariantCulture);
            bool debugDebug2 = Convert.ToBoolean(debugDebug, CultureInfo.InvariantCulture);

            Log = new LogHandler(nxDebugLogging2, swDebugLogging2, nxErrorLogging2, swErrorLogging2,
                errorDebug2, warnDebug2, infoDebug2, debugDebug2);

        }
        catch (Exception)
        {
            // Values could not be read properly, use standard
            Log = new LogHandler(true, true, true, true, true, true, true, true);
        }
    }

    private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
    {
        // Resolves against Environment.CurrentDirectory, which Main sets to the executable's
        // folder before the form starts. If the current directory changes later, lookups go to a
        // different "libs" folder.
        String thisExe = System.IO.Path.Combine(Environment.CurrentDirectory, "libs");
        AssemblyName an = new AssemblyName(args.Name);

        String assemblyPath = System.IO.Path.Combine(thisExe, an.Name);
        // AssemblyName.Name carries no extension, so ".dll" is appended. A name that already ends
        // in ".dll" is left as it is. The check is case-sensitive, so ".DLL" would receive a
        // second extension.
        if (!assemblyPath.EndsWith(".dll"))
        {
            assemblyPath = assemblyPath + ".dll";
        }

        if (System.IO.File.Exists(assemblyPath))
        {
            Assembly assembly = Assembly.LoadFile(assemblyPath);
            return assembly;
        }

        // Returning null lets the runtime continue with its own failure for the requested
        // assembly.
        return null;
    }

    [STAThread]
    static int Main(string[] args)
    {
        // find main directory and set as current explicitly
        char backSlash = Path.DirectorySeparatorChar;
        string newDir = Application.ExecutablePath;
        // Cuts the executable file name after the last backslash and keeps the trailing separator,
        // so "C:\Inst\setup.exe" becomes "C:\Inst\". Relative paths such as "libs" depend on this.
        string curDir = newDir.Substring(0, newDir.LastIndexOf(backSlash)) + backSlash;
        Environment.CurrentDirectory = curDir;

        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        // KLForm is assigned before Run starts the message loop, so the form is reachable through
        // the static field while it is shown.
        Application.Run(KLForm = new VeltaRioFrm(args));

        return 0;
    }

    /// <summary>
    /// Check if entered installation path is a valid directory path or not.
    /// </summary>
    /// <param name="path">The path be checked.</param>
    /// <returns>True if path is valid, false if path is invalid.</returns>
    public static bool CheckIfPathIsValid(string path)
    {
        try
        {
            // GetFullPath throws on illegal characters or an empty string, and that case is
            // reported as invalid. A relative path is resolved against the current directory
            // first, so IsPathRooted on the result is normally true.
            path = Path.GetFullPath(path);
            return Path.IsPathRooted(path);
        }
        catch (Exception e)
        {
            Log.Warn(e);
            return false;
        }
    }

    /// <summary>
    /// Kills both SchrBdlg and its parent process Profile Manager in order to release folders opened by the processes
    /// </summary>
    public static void KillSchrbdlgAndProfileManagerProcesses()
    {
        try
        {
            // WMI supplies ExecutablePath and CommandLine, which Process does not expose for every
            // process. The join on the process ID pairs each running Process with its WMI row.
            using (var searcher = new ManagementObjectSearcher("SELECT ProcessId, ExecutablePath, CommandLine FROM Win32_Process"))
            using (var results = searcher.Get())
            {
                var query = from p in Process.GetProcesses()
                            join mo in results.Cast<ManagementObject>()
                            on p.Id equals (int)(uint)mo["ProcessId"]
                            select new
                            {
                                Process = p,
                                Path = (string)mo["ExecutablePath"],
                                CommandLine = (string)mo["CommandLine"],
                            };

                foreach (var item in query)
                {
                    // Matching uses a lower-cased path with Contains, so any path that includes
                    // the executable name matches, not only an exact file name. A null path, for
                    // example from a protected process, is skipped.
                    if (!string.IsNullOrEmpty(item.Path) && item.Path.ToLower(CultureInfo.InvariantCulture).Contains("schrbdlg64.exe"))
                    {
                        try
                        {
                            // A process that has already exited or cannot be killed is only
                            // logged, so the remaining processes are still handled.
                            item.Process.Kill();
                        }
                        catch (Exception e)
                        {
                            Log.Debug(e);
                        }
                    }
                    if (!string.IsNullOrEmpty(item.Path) && item.Path.ToLower(CultureInfo.InvariantCulture).Contains("schrbcalc64.exe"))
                    {
                        try
                        {
                            item.Process.Kill();
                        }
                        catch (Exception e)
                        {
                            Log.Debug(e);
                        }
                    }
                    if (!string.IsNullOrEmpty(item.Path) && item.Path.ToLower(CultureInfo.InvariantCulture).Contains("schrbdlg32.exe"))
                    {
                        try
                        {
                            item.Process.Kill();
                        }
                        catch (Exception e)
                        {
                            Log.Debug(e);
                        }
                    }
                    if (!string.IsNullOrEmpty(item.Path) && item.Path.ToLower(CultureInfo.InvariantCulture).Contains("schrbcalc32.exe"))
                    {
                        try
                        {
                            item.Process.Kill();
                        }
                        catch (Exception e)
                        {
                            Log.Debug(e);
                        }
                    }
                    if (!string.IsNullOrEmpty(item.Path) && item.Path.ToLower(CultureInfo.InvariantCulture).Contains("profilemanager.service.exe"))
                    {
                        try
                        {
                            item.Process.Kill();
                        }
                        catch (Exception e)
                        {
                            Log.Debug(e);
                        }
                    }
                }
            }
        }

        catch (Exception e)
        {
            // A WMI failure is logged at debug level only, and the caller continues without any
            // processes being stopped.
            Log.Debug(e);
        }

    }

    public static bool DotNetMinVersionInstalled()
    {
        // Reads the 32-bit view, which is where the NDP v4 Full key is found on both 32-bit and
        // 64-bit Windows.
        using (var ndpKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
            RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\"))
        {
            if (ndpKey?.GetValue("Release") != null)
            {
                // .NET 4.6: 394802
                // .NET 4.5.2: 379893
                // .NET 4.5.1: 378675
                // .NET 4.5.1: 378758
                // .NET 4.5: 378389
                // .Net4.7.1: 461808
                return (int)ndpKey.GetValue("Release") >= 461808;
            }
            else
            {
                // A missing key or a missing Release value counts as not installed.
                Log.Error(".NET Version 4.5 or later is not detected.");
                return false;
            }
        }
    }
    

    /// <summary>
    /// Test if a file can be written to or not.
    /// </summary>
    /// <param name="pathToFile">File to be tested for write access.</param>
    /// <returns>True if file can be written to, False if not.</returns>
    public static bool IsFileWritable(string pathToFile)
    {
        try
        {
            // Opens in append mode, so the file is created if it is absent and existing content is
            // kept. Only UnauthorizedAccessException is turned into false. IO errors such as a
            // locked file or a missing directory propagate to the caller.
            StreamWriter s = new StreamWriter(pathToFile, true);
            s.Close();
            return true;
        }
        catch (UnauthorizedAccessException)
        {
            Log.NXDebug($"No write permission to file '{pathToFile}'.");
            return false;
        }
    }

    /// <summary>
    /// Uses the index string of MAC-Address to get a formatted MacAddress
    /// </summary>
    /// <returns>Formatted MacAddress</returns>
    public static string RefreshMacAddress()
    {
        // gets the current string representation of the mac address from the registry
        string regIdent = LangStuff.GetVarValue("MAC Adresse");
        // Expects at least 12 hex characters, optionally followed by "@..." as a suffix. A value
        // shorter than 12 characters, including the empty string returned on a missing value,
        // makes Substring throw.
        string currMacAdress = ReadValueFromRegistry(regIdent);

        // creates a list of Mac address bytes
        List<string> indexStringList = Enumerable.Range(0, 6)
            .Select(i => currMacAdress.Substring(i * 2, 2)).ToList();

        // creates a formatted Mac Address String with : between each byte pair
        string formattedMacAdress = String.Join(":", indexStringList);

        // adds eventual suffix to the mac address if any
        if (currMacAdress.Length > 12 && currMacAdress.Contains("@")) formattedMacAdress += currMacAdress.Substring(12);

        return formattedMacAdress;
    }

    /// <summary>
    /// Test if a directory contains a file or directory with given seach pattern in it or not.
    /// </summary>
    /// <param name="sDir">Directory to be tested.</param>
    /// <param name="searchPattern">Search pattern that should trigger the returning of true as output.</param>
    /// <returns>True if directory contains a file with the searchPattern in it, False otherwise.</returns>
    public static bool RecursiveDirSearch(string sDir, string searchPattern)
    {
        // Throws if sDir does not exist. Every subdirectory is searched, so a large tree is fully
        // enumerated before the count is known.
        return Directory.GetFiles(sDir, searchPattern, SearchOption.AllDirectories).Length > 0;
    }

    /// <summary>
    /// Tests if a given subpath exists in the registry or not.
    /// </summary>
    /// <param name="path">The path which should be tested for existence.</param>
    /// <param name="reg64">Use 64 bit registry or not.</param>
    /// <returns>True if the key exists, False if the key doesn't exist.</returns>
    public static bool RegistryPathExists(string path, bool reg64 = true)
    {
        string key = path;
        // Leading and trailing backslashes are stripped because OpenSubKey expects a relative
        // path.
        if (key.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
        {
            key = key.Substring(0, key.Length - 1);
        }
        if (key.StartsWith(@"\", StringComparison.OrdinalIgnoreCase))
        {
            key = key.Remove(0, 1);
        }

        if (reg64)
        {
            // The key handle is disposed on both paths. Only its existence matters.
            using (RegistryKey regisKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
                RegistryView.Registry64).OpenSubKey(key))
            {
                if (regisKey == null)
                {
                    return false;
                }
            }
        }
        else
        {
            // Registry.LocalMachine follows the process bitness, which is the 32-bit view for a
            // 32-bit process.
            using (RegistryKey regisKey = Registry.LocalMachine.OpenSubKey(key))
            {
                if (regisKey == null)
                {
                    return false;
                }
            }
        }
        return true;
    }


    /// <summary>
    /// returns a cuture info object according to the given native name
    /// </summary>
    /// <param name="NativeName">native name of a language in its own ISO language identifier. e.g. 'français'</param>
    /// <returns>culture info of the supplied NativeName</returns>
    public static CultureInfo GetCultureInfo(string NativeName)
    {
        foreach (var info in CultureInfo.GetCultures(CultureTypes.AllCultures))
        {
            // The first culture whose native name matches without regard to case wins, and a
            // neutral culture may match before a specific one. Null means no match, and callers
            // must handle it.
            if (string.Equals(info.NativeName, NativeName, StringComparison.InvariantCultureIgnoreCase))
                return new CultureInfo(info.Name);
        }
        return null;
    }

    public static void LoadMessageBoxButtonTexts()
    {
        MessageBoxManager.Yes = LangStuff.GetText(139); //"&Ja";
        MessageBoxManager.No = LangStuff.GetText(140); // "&Nein";
        MessageBoxManager.Cancel = LangStuff.GetText(1); // "&Abbruch";

        try
        {
            // Unregister comes before Register so the hook is not installed twice when the texts
            // are reloaded. The new captions take effect only after this re-registration.
            MessageBoxManager.Unregister();
            MessageBoxManager.Register();
        }
        catch (Exception ex)
        {
            Log.Debug(ex);
            // do nothing when this fails, yes and no messages will not exist as expected then.
        }
    }

    /// <summary>
    /// Reads the value of the specified key from registry.
    /// </summary>
    /// <param name="key">The key to be read.</param>
    /// <returns>Returns the value of the key if it exists, returns empty string if it doesn't exist</returns>
    public static string ReadValueFromRegistry(string key)
    {
        try
        {
            // The final key is NXRegistry.RegistryPath plus registrySubpath1 plus
            // registrySubpath2. Each part is normalised to one leading backslash and no trailing
            // one, so the parts join into a single valid subkey path.
            List<string> regList = new List<string> { registrySubpath1, registrySubpath2 };
            string path = "";

            string lookfor = NXRegistry.RegistryPath;
            // Throws if RegistryPath is empty. The exception is logged and "" is returned.
            if (lookfor[0].ToString(CultureInfo.InvariantCulture).Equals(@"\", StringComparison.OrdinalIgnoreCase))
            {
                lookfor = lookfor.Remove(0, 1);
            }

            foreach (var idx in regList)
            {
                string i = idx;
                if (!i[0].ToString(CultureInfo.InvariantCulture).Equals(@"\", StringComparison.OrdinalIgnoreCase))
                {
                    i = @"\" + i;
                }
                if (i.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
                {
                    i = i.Substring(0, i.Length - 1);
                }
                path += i;
            }

            string value = "";
            // Uses Registry.LocalMachine, so the view depends on process bitness.
            using (RegistryKey RegKey = Registry.LocalMachine.OpenSubKey(lookfor + path))
            {
                if (RegKey != null)
                {
                    object RegValue = RegKey.GetValue(key);
                    if (RegValue != null)
                    {
                        value = RegValue.ToString();
                    }
                }
            }
            // A missing key or value yields "", not null, unlike the three-argument overload.
            return value;
        }
        catch (Exception ex)
        {
            Log.Warn(ex);
        }
        return "";
    }

    /// <summary>
    /// Reads the value of the specified key from registry.
    /// </summary>
    /// <param name="path">The subpath in registry as a string.</param>
    /// <param name="key">The key to be read of that subpath.</param>
    /// <param name="wow64">Determines if WOW64 registry should be read from or not.</param>
    /// <returns>The value of the key as a string, null if the value is not there.</returns>
    public static string ReadValueFromRegistry(string path, string key, bool wow64)
    {
        try
        {
            string lookfor = path;
            if (lookfor[0].ToString(CultureInfo.InvariantCulture).Equals(@"\", StringComparison.OrdinalIgnoreCase))
            {
                lookfor = lookfor.Remove(0, 1);
            }
            if (lookfor.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
            {
                lookfor = lookfor.Substring(0, lookfor.Length - 1);
            }

            string value = null;
            // When wow64 is true the default view is used, which is the WOW6432Node view for a
            // 32-bit process. When it is false the 64-bit view is forced. An empty path throws at
            // lookfor[0], and null is returned after logging.
            using (RegistryKey RegKey = wow64 ? Registry.LocalMachine.OpenSubKey(lookfor) : RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(lookfor))
            {
                if (RegKey != null)
                {
                    object RegValue = RegKey.GetValue(key);
                    if (RegValue != null)
                    {
                        value = RegValue.ToString();
                    }
                }
            }
            return value;
        }
        catch (Exception ex)
        {
            Log.Warn(ex);
            return null;
        }
    }

    /// <summary>
    /// Reads the value of the specified key from registry.
    /// </summary>
    /// <param name="path">The subpath in registry as a string.</param>
    /// <param name="key">The key to be read of that subpath.</param>
    /// <param name="wow64">Determines if WOW64 registry should be read from or not.</param>
    /// <returns>The value of the key as a string, null if the value is not there.</returns>
    private static string ReadValueFromCurrentUserRegistry(string path, string key, bool wow64)
    {
        try
        {
            string lookfor = path;
            if (lookfor[0].ToString(CultureInfo.InvariantCulture).Equals(@"\", StringComparison.OrdinalIgnoreCase))
            {
                lookfor = lookfor.Remove(0, 1);
            }
            if (lookfor.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
            {
                lookfor = lookfor.Substring(0, lookfor.Length - 1);
            }

            string value = null;
            // The same view rule applies as in the HKLM overload, but under HKEY_CURRENT_USER.
            using (RegistryKey RegKey = wow64 ? Registry.CurrentUser.OpenSubKey(lookfor) : RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64).OpenSubKey(lookfor))
            {
                if (RegKey != null)
                {
                    object RegValue = RegKey.GetValue(key);
                    if (RegValue != null)
                    {
                        value = RegValue.ToString();
                    }
                }
            }
            return value;
        }
        catch (Exception ex)
        {
            Log.Warn(ex);
            return null;
        }
    }

    /// <summary>
    /// creates a delay of number of mills as async task
    /// </summary>
    /// <returns>a task that awaits for a delay</returns>
    public static async Task PutTaskDelay()
    {
        // Fixed 1100 ms pause.
        await Task.Delay(1100);
    }

    /// <summary>
    /// creates a delay of the supplied THREAD-SLEEP TIME as async task
    /// </summary>
    /// <param name="delayTime">the time in milliseconds as to how long the thread should not respond</param>
    public static async Task PutTaskDelay(int delayTime)
    {
        await Task.Delay(delayTime);
    }

    #region folder in use management

    /// <summary>
    /// Returns the size of the given folder.
    /// </summary>
    /// <param name="folder">Folder to be checked.</param>
    /// <returns>0 if the folder does not exist, the size of the folder if it exists.</returns>
    public static long GetFolderSize(string folder)
    {
        long size = 0;
        try
        {
            if (!Directory.Exists(folder))
            {
                return size;
            }

            DirectoryInfo rootInfo = new DirectoryInfo(folder);
            // Enumerates every file in every subdirectory. An access error in any subfolder logs a
            // warning and the whole result becomes 0.
            foreach (FileInfo files in rootInfo.EnumerateFiles("*", SearchOption.AllDirectories))
            {
                size += files.Length;
            }
            // The byte total is divided with integer division, so the result is in KiB rounded
            // down. For example, 1536 bytes returns 1.
            size = size / 1024;
            return size;
        }
        catch (Exception ex)
        {
            Log.Warn(ex);
            return 0;
        }
    }

    /// <summary>
    /// Gets the temporary direcotry path.
    /// </summary>
    private static string GetTemporaryDirectory()
    {
        string tempDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        // Draws random names until one does not exist, then creates the directory. The check and
        // the creation are not atomic.
        while (Directory.Exists(tempDirectory))
        {
            tempDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        }
        Directory.CreateDirectory(tempDirectory);
        return tempDirectory;
    }

    /// <summary>
    /// Copies the whole folder structure of the given source directory to the given target directory.
    /// </summary>
    /// <param name="source">Source directory to be copied.</param>
    /// <param name="target">Target directory, i.e. the copy.</param>
    /// <param name="overwrite">Should the target files be overwritten if they already exist.</param>
    public static void CopyFilesRecursively(DirectoryInfo source, DirectoryInfo target, bool overwrite)
    {
        // copies the directories recursively
        foreach (DirectoryInfo dir in source.GetDirectories())
            CopyFilesRecursively(dir, target.CreateSubdirectory(dir.Name), overwrite);

        // copies the files where directory changed because of recursion
        foreach (FileInfo file in source.GetFiles())
            file.CopyTo(Path.Combine(target.FullName, file.Name), overwrite);
    }

    /// <summary>
    /// Copies all files from the given source directory to the target directory while excluding certain files
    /// </summary>
    /// <param name="source">Source directory to be copied.</param>
    /// <param name="target">Target directory, i.e. the copy.</param>
    /// <param name="exceptions">Options contained in the exclusion list are not copied.</param>
    public static void CopyFilesRecursively(DirectoryInfo source, DirectoryInfo target, string[] exceptions)
    {
        // copies the directories recursively
        foreach (DirectoryInfo dir in source.GetDirectories())
            CopyFilesRecursively(dir, target.CreateSubdirectory(dir.Name), exceptions);

        // copies the files where directory changed because of recursion
        foreach (FileInfo file in source.GetFiles())
        {
            bool isException = false;

            foreach (var exception in exceptions)
            {
                // The match is an ordinary case-sensitive substring test on the full source path,
                // so an entry can exclude a file by a folder name or part of a name. An empty
                // string entry would exclude every file.
                if (file.FullName.Contains(exception))
                {
                    isException = true;
                }

            }

            // This overload never overwrites, so a file already present in the target throws and
            // ends the copy.
            if (!isException) file.CopyTo(Path.Combine(target.FullName, file.Name));
        }
    }

    /// <summary>
    /// Copies all files from the given source directory to the target directory while excluding certain files
    /// </summary>
    /// <param name="source">Source directory to be copied.</param>
    /// <param name="target">Target directory, i.e. the copy.</param>
    /// <param name="exceptions">Options contained in the exclusion list are not copied.</param>
    /// <param name="overwrite">Should existing files be overwritten or not</param>
    public static void CopyFilesRecursively(DirectoryInfo source, DirectoryInfo target, string[] exceptions, bool overwrite)
    {
        // copies the directories recursively
        foreach (DirectoryInfo dir in source.GetDirectories())
            CopyFilesRecursively(dir, target.CreateSubdirectory(dir.Name), exceptions, overwrite);

        // copies the files where directory changed because of recursion
        foreach (FileInfo file in source.GetFiles())
        {
            bool isException = false;

            foreach (var exception in exceptions)
            {
                if (file.FullName.Contains(exception))
                {
                    isException = true;
                }

            }

            // Same exclusion rule as above. Overwriting is controlled by the caller.
            if (!isException) file.CopyTo(Path.Combine(target.FullName, file.Name), overwrite);
        }
    }

    #endregion folder in use management

    #region registry manipulation

    /// <summary>
    /// Writes the current selected language to registry
    /// </summary>
    public static void WriteLangToRegistry()
    {
        string sprache = LangStuff.GetVarValue("Sprache");
        string lang = LangStuff.Language;
        // Nothing is written when no language is selected, and only a warning is logged.
        if (!string.IsNullOrEmpty(lang))
        {
            WriteValueToRegistry(sprache, lang);
        }
        else
        {
            Log.Warn("Keine Sprache gewählt.");
        }
    }

    /// <summary>
    /// Writes a value and executes logging if it fails
    /// </summary>
    /// <param name="key">Registry entry to be written</param>
    /// <param name="value">Value to be written</param>
    public static void WriteValueToRegistry(string key, string value)
    {
        try
        {
            List<string> regList = new List<string> { registrySubpath1, registrySubpath2 };
            string path = "";

            string lookfor = NXRegistry.RegistryPath;
            if (lookfor[0].ToString(CultureInfo.InvariantCulture).Equals(@"\", StringComparison.OrdinalIgnoreCase))
            {
                lookfor = lookfor.Remove(0, 1);
            }

            foreach (var idx in regList)
            {
                string i = idx;
                if (!i[0].ToString(CultureInfo.InvariantCulture).Equals(@"\", StringComparison.OrdinalIgnoreCase))
                {
                    i = @"\" + i;
                }
                if (i.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
                {
                    i = i.Substring(0, i.Length - 1);
                }
                path += i;
                // Each intermediate key is created in turn so that the full path exists before the
                // value is written. These handles are not closed here.
                Registry.LocalMachine.CreateSubKey(lookfor + path);
            }

            RegistryKey regKeyAppRoot = Registry.LocalMachine.CreateSubKey(lookfor + path);
            regKeyAppRoot.SetValue(key, value);
            regKeyAppRoot.Close();
            // Text 45 is a format string that receives the value name as {0} and the key path as
            // {1}.
            Log.InstallLog(string.Format(CultureInfo.InvariantCulture, LangStuff.GetText(45), key, lookfor + path));
        }
        catch (Exception ex)
        {
            Log.Error(ex);
        }
    }

    /// <summary>
    /// Writes a value to registry and executes logging if it fails.
    /// </summary>
    /// <param name="path">The path (subkey) where the value should be written to.</param>
    /// <param name="key">The key (value) to be written.</param>
    /// <param name="value">The value to be written.</param>
    /// <param name="dword">Should the value be written as DWORD or not.</param>
    public static void WriteValueToRegistry(string path, string key, string value, bool dword)
    {
        try
        {
            RegistryKey regKeyAppRoot;
            char separatorChar = Convert.ToChar(@"\", CultureInfo.InvariantCulture);
            string restPart = path;
            var regPath = "";
            // Throws on an empty path, and the exception is logged by the catch.
            if (restPart[0].ToString(CultureInfo.InvariantCulture).Equals(@"\"))
            {
                restPart = restPart.Remove(0, 1);
            }
            // Splits into segments and creates each prefix in turn. A trailing backslash produces
            // an empty last segment, which gives a doubled separator at the end of regPath.
            var restList = restPart.Split(separatorChar);
            foreach (var inst in restList)
            {
                regPath += inst + @"\";
                regKeyAppRoot = Registry.LocalMachine.CreateSubKey(regPath);
            }
            if (restPart.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
            {
                restPart = restPart.Substring(0, restPart.Length - 1);
            }
            regKeyAppRoot = Registry.LocalMachine.CreateSubKey(regPath);

            if (dword)
            {
                // For a DWORD the value must be an integer string within the int range. Otherwise
                // FormatException or OverflowException is caught and logged, and nothing is
                // written.
                int dwordValue = int.Parse(value, CultureInfo.InvariantCulture);
                regKeyAppRoot.SetValue(key, dwordValue, Microsoft.Win32.RegistryValueKind.DWord);
            }
            else
            {
                regKeyAppRoot.SetValue(key, value);
            }

            regKeyAppRoot.Close();
            Log.InstallLog(string.Format(CultureInfo.InvariantCulture, LangStuff.GetText(45), key, path));
        }
        catch (Exception ex)
        {
            Log.Error(ex);
        }
    }

    /// <summary>
    /// Writes a value to registry and executes logging if it fails.
    /// </summary>
    /// <param name="path">The path (subkey) where the value should be written to.</param>
    /// <param name="key">The key (value) to be written.</param>
    /// <param name="value">The value to be written.</param>
    /// <param name="dword">Should the value be written as DWORD or not.</param>
    /// <param name="reg64">Determines if the 64 registry or the 32/WOW64 registry should be written to.</param>
    public static void WriteValueToRegistry(string path, string key, string value, bool dword, bool reg64)
    {
        try
        {
            RegistryKey regKeyAppRoot;
            char separatorChar = Convert.ToChar(@"\", CultureInfo.InvariantCulture);
            string restPart = path;
            var regPath = "";
            if (restPart[0].ToString(CultureInfo.InvariantCulture).Equals(@"\"))
            {
                restPart = restPart.Remove(0, 1);
            }
            var restList = restPart.Split(separatorChar);
            foreach (var inst in restList)
            {
                regPath += inst + @"\";

                if (reg64)
                {
                    // Forcing the 64-bit view lets a 32-bit process write outside WOW6432Node.
                    regKeyAppRoot = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
                        RegistryView.Registry64).CreateSubKey(regPath);
                }
                else
                {
                    regKeyAppRoot = Registry.LocalMachine.CreateSubKey(regPath);
                }
            }
            if (restPart.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
            {
                restPart = restPart.Substring(0, restPart.Length - 1);
            }

            if (reg64)
            {
                regKeyAppRoot = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
                    RegistryView.Registry64).CreateSubKey(regPath);
            }
            else
            {
                regKeyAppRoot = Registry.LocalMachine.CreateSubKey(regPath);
            }

            if (dword)
            {
                int dwordValue = int.Parse(value, CultureInfo.InvariantCulture);
                regKeyAppRoot.SetValue(key, dwordValue, Microsoft.Win32.RegistryValueKind.DWord);
            }
            else
            {
                regKeyAppRoot.SetValue(key, value);
            }

            regKeyAppRoot.Close();
            Log.InstallLog(string.Format(CultureInfo.InvariantCulture, LangStuff.GetText(45), key, path));
        }
        catch (Exception ex)
        {
            Log.Error(ex);
        }
    }

    /// <summary>
    /// Writes a value to registry and executes logging if it fails.
    /// </summary>
    /// <param name="path">The path (subkey) where the value should be written to.</param>
    /// <param name="key">The key (value) to be written.</param>
    /// <param name="value">The value to be written.</param>
    /// <param name="dword">Should the value be written as DWORD or not.</param>
    /// <param name="reg64">Determines if the 64 registry or the 32/WOW64 registry should be written to.</param>
    /// <param name="log">Determes if install log should write line.</param>
    public static void WriteValueToRegistry(string path, string key, string value, bool dword, bool reg64, bool log)
    {
        try
        {
            RegistryKey regKeyAppRoot;
            char separatorChar = Convert.ToChar(@"\", CultureInfo.InvariantCulture);
            string restPart = path;
            var regPath = "";
            if (restPart[0].ToString(CultureInfo.InvariantCulture).Equals(@"\"))
            {
                restPart = restPart.Remove(0, 1);
            }
            var restList = restPart.Split(separatorChar);
            foreach (var inst in restList)
            {
                regPath += inst + @"\";

                if (reg64)
                {
                    regKeyAppRoot = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
                        RegistryView.Registry64).CreateSubKey(regPath);
                }
                else
                {
                    regKeyAppRoot = Registry.LocalMachine.CreateSubKey(regPath);
                }
            }
            if (restPart.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
            {
                restPart = restPart.Substring(0, restPart.Length - 1);
            }

            if (reg64)
            {
                regKeyAppRoot = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
                    RegistryView.Registry64).CreateSubKey(regPath);
            }
            else
            {
                regKeyAppRoot = Registry.LocalMachine.CreateSubKey(regPath);
            }

            if (dword)
            {
                int dwordValue = int.Parse(value, CultureInfo.InvariantCulture);
                regKeyAppRoot.SetValue(key, dwordValue, Microsoft.Win32.RegistryValueKind.DWord);
            }
            else
            {
                regKeyAppRoot.SetValue(key, value);
            }

            regKeyAppRoot.Close();
            // With log false, a successful write is silent. Failures are still logged.
            if (log) Log.InstallLog(string.Format(CultureInfo.InvariantCulture, LangStuff.GetText(45), key, path));
        }
        catch (Exception ex)
        {
            Log.Error(ex);
        }
    }

    /// <summary>
    /// Writes a value to registry and executes logging if it fails.
    /// </summary>
    /// <param name="path">The path (subkey) where the value should be written to.</param>
    /// <param name="key">The key (value) to be written.</param>
    /// <param name="value">The value to be written.</param>
    /// <param name="dword">Should the value be written as DWORD or not.</param>
    /// <param name="reg64">Determines if the 64 registry or the 32/WOW64 registry should be written to.</param>
    /// <param name="log">Determes if install log should write line.</param>
    public static void WriteValueToRegistry(string path, string key, string value, bool dword, bool reg64, bool log, bool msgOnError)
    {
        try
        {
            RegistryKey regKeyAppRoot;

            string restPart = path;
            string regPath = "";
            if (restPart[0].ToString().Equals(@"\"))
            {
                restPart = restPart.Remove(0, 1);
            }
            var restList = restPart.Split('\\');
            foreach (var inst in restList)
            {
                regPath += inst + @"\";

                if (reg64)
                {
                    RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
                        RegistryView.Registry64).CreateSubKey(regPath);
                }
                else
                {
                    Registry.LocalMachine.CreateSubKey(regPath);
                }
            }

            if (reg64)
            {
                regKeyAppRoot = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
                    RegistryView.Registry64).CreateSubKey(regPath);
            }
            else
            {
                regKeyAppRoot = Registry.LocalMachine.CreateSubKey(regPath);
            }

            if (dword)
            {
                int dwordValue = int.Parse(value, CultureInfo.InvariantCulture);
                regKeyAppRoot.SetValue(key, dwordValue, Microsoft.Win32.RegistryValueKind.DWord);
            }
            else
            {
                regKeyAppRoot.SetValue(key, value);
            }

            regKeyAppRoot.Close();
            if (log) Log.InstallLog(string.Format(CultureInfo.InvariantCulture, LangStuff.GetText(45), key, path));
        }
        catch (Exception ex)
        {
            // A dialog is shown only when the caller asks for it and the failure is a missing
            // permission. Every failure is logged.
            if (msgOnError && ex is UnauthorizedAccessException)
            {
                MessageBox.Show("Error. Admin Privileges required." + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace + Environment.NewLine + Environment.NewLine +
                    "Please contact support.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Log.Error(ex);
        }
    }

    /// <summary>
    /// Writes a value to registry and executes logging if it fails.
    /// </summary>
    /// <param name="path">The path (subkey) where the value should be written to.</param>
    /// <param name="key">The key (value) to be written.</param>
    /// <param name="value">The value to be written.</param>
    /// <param name="dword">Should the value be written as DWORD or not.</param>
    /// <param name="reg64">Determines if the 64 registry or the 32/WOW64 registry should be written to.</param>
    private static void WriteValueToCurrentUserRegistry(string path, string key, string value, bool dword, bool reg64)
    {
        try
        {
            RegistryKey regKeyAppRoot;
            char separatorChar = Convert.ToChar(@"\", CultureInfo.InvariantCulture);
            string restPart = path;
            var regPath = "";
            if (restPart[0].ToString(CultureInfo.InvariantCulture).Equals(@"\"))
            {
                restPart = restPart.Remove(0, 1);
            }
            var restList = restPart.Split(separatorChar);
            foreach (var inst in restList)
            {
                regPath += inst + @"\";

                if (reg64)
                {
                    regKeyAppRoot = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser,
                        RegistryView.Registry64).CreateSubKey(regPath);
                }
                else
                {
                    regKeyAppRoot = Registry.CurrentUser.CreateSubKey(regPath);
                }
            }
            if (restPart.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
            {
                restPart = restPart.Substring(0, restPart.Length - 1);
            }

            if (reg64)
            {
                regKeyAppRoot = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser,
                    RegistryView.Registry64).CreateSubKey(regPath);
            }
            else
            {
                regKeyAppRoot = Registry.CurrentUser.CreateSubKey(regPath);
            }

            if (dword)
            {
                int dwordValue = int.Parse(value, CultureInfo.InvariantCulture);
                regKeyAppRoot.SetValue(key, dwordValue, Microsoft.Win32.RegistryValueKind.DWord);
            }
            else
            {
                regKeyAppRoot.SetValue(key, value);
            }

            regKeyAppRoot.Close();
            // Always logs success, whatever the caller needs.
            Log.InstallLog(string.Format(CultureInfo.InvariantCulture, LangStuff.GetText(45), key, path));
        }
        catch (Exception ex)
        {
            Log.Error(ex);
        }
    }

    /// <summary>
    /// Writes a value to registry and executes logging if it fails.
    /// </summary>
    /// <param name="path">The path (subkey) where the value should be written to.</param>
    /// <param name="key">The key (value) to be written.</param>
    /// <param name="value">The value to be written.</param>
    /// <param name="dword">Should the value be written as DWORD or not.</param>
    /// <param name="reg64">Determines if the 64 registry or the 32/WOW64 registry should be written to.</param>
    /// <param name="log">Determes if install log should write line.</param>
    public static void WriteValueToCurrentUserRegistry(string path, string key, string value, bool dword, bool reg64, bool log)
    {
        try
        {
            RegistryKey regKeyAppRoot;
            char separatorChar = Convert.ToChar(@"\", CultureInfo.InvariantCulture);
            string restPart = path;
            var regPath = "";
            if (restPart[0].ToString(CultureInfo.InvariantCulture).Equals(@"\"))
            {
                restPart = restPart.Remove(0, 1);
            }
            var restList = restPart.Split(separatorChar);
            foreach (var inst in restList)
            {
                regPath += inst + @"\";

                if (reg64)
                {
                    regKeyAppRoot = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser,
                        RegistryView.Registry64).CreateSubKey(regPath);
                }
                else
                {
                    regKeyAppRoot = Registry.CurrentUser.CreateSubKey(regPath);
                }
            }
            if (restPart.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
            {
                restPart = restPart.Substring(0, restPart.Length - 1);
            }

            if (reg64)
            {
                regKeyAppRoot = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser,
                    RegistryView.Registry64).CreateSubKey(regPath);
            }
            else
            {
                regKeyAppRoot = Registry.CurrentUser.CreateSubKey(regPath);
            }

            if (dword)
            {
                int dwordValue = int.Parse(value, CultureInfo.InvariantCulture);
                regKeyAppRoot.SetValue(key, dwordValue, Microsoft.Win32.RegistryValueKind.DWord);
            }
            else
            {
                regKeyAppRoot.SetValue(key, value);
            }

            regKeyAppRoot.Close();
            if (log) Log.InstallLog(string.Format(CultureInfo.InvariantCulture, LangStuff.GetText(45), key, path));
        }
        catch (Exception ex)
        {
            Log.Error(ex);
        }
    }

    #endregion registry manipulation

    #region uninstall methods

    /// <summary>
    /// Deletes the folder and empty parent folders if existence is checked correctly.
    /// </summary>
    /// <param name="folderPath">The folder to be deleted with path.</param>
    public static async void DeleteFolderAndEmptyParentFolders(string folderPath)
    {
        try
        {
            string path = Path.GetFullPath(folderPath);
            if (path.EndsWith(@"\", StringComparison.OrdinalIgnoreCase)) path = path.Substring(0, path.Length - 1);
            // The parent is computed before the delete, from the full path with no trailing
            // backslash, so "C:\a\b\" gives "C:\a".
            string prevFolder = path.Substring(0, path.LastIndexOf(@"\", StringComparison.OrdinalIgnoreCase));
            Directory.Delete(folderPath, true);
            // Walks upward and deletes each parent that has no subfolders and no files. It stops
            // at the first parent that still has content. If the walk reaches a drive root, the
            // next Substring or GetDirectories call throws and ends the loop through the catch.
            while (Directory.GetDirectories(prevFolder).Length == 0)
            {
                if (Directory.GetFiles(prevFolder).Length == 0)
                {
                    Directory.Delete(prevFolder, true);
                    prevFolder = prevFolder.Substring(0, prevFolder.LastIndexOf(@"\", StringComparison.OrdinalIgnoreCase));
                }
                else
                {
                    break;
                }
            }
        }
        catch (Exception ex)
        {
            Log.NXDebug(ex);
        }
    }

    /// <summary>
    /// Deletes the shortcuts from the start menu.
    /// </summary>
    public static void DeleteNXandorSWShortcuts()
    {
        string orderPageInFolderText = LangStuff.GetText(143);
        string nxFolderText = LangStuff.GetText(143) + " " + LangStuff.GetText(10);
        string swFolderText = LangStuff.GetText(296) + " " + LangStuff.GetText(10);
        string shortcutText = LangStuff.GetText(224);
        string orderLinkText = orderPageInFolderText + " " + LangStuff.GetText(116);

        // May be always CommonStartMenu
        string startMenu = Environment.GetFolderPath(Environment.SpecialFolder.CommonStartMenu);
        string verz = LangStuff.GetVarValue("Verz");
        string orderPageFile = Path.Combine(startMenu,
            "Programs", verz, orderPageInFolderText);
        string nxDirectory = Path.Combine(startMenu,
            "Programs", verz, nxFolderText);
        string swDirectory = Path.Combine(startMenu,
            "Programs", verz, swFolderText);

        try
        {
            // Cleanup happens only when the three texts are non-empty and the "Verz" start-menu
            // folder name contains "zenledex" in any case.
            if (!string.IsNullOrEmpty(orderPageInFolderText) &&
                verz.ToLower(CultureInfo.InvariantCulture).Contains("zenledex") &&
                !string.IsNullOrEmpty(nxFolderText) &&
                verz.ToLower(CultureInfo.InvariantCulture).Contains("zenledex") &&
                !string.IsNullOrEmpty(swFolderText) &&
                verz.ToLower(CultureInfo.InvariantCulture).Contains("zenledex")
                )
            {
                // The three counts are read before any delete, so each folder is judged by the
                // state after uninstall.
                int currentNXVersions = NXRegistry.GetInstalledSSPVersionsCount();
                int currentSWinstances = SWX.GetInstalledVersionsCount();
                int currentDSTVInstances = Dstv.GetInstalledVersionsCount();

                // remove order page directory if no NX versions are persisting anymore
                if (currentNXVersions == 0 && Directory.Exists(orderPageFile))
                {
                    Directory.Delete(orderPageFile, true);
                }

                // remove NX directory if neither NX nor SW versions are persisting anymore
                if (currentNXVersions == 0 && currentSWinstances == 0 && Directory.Exists(nxDirectory))
                {
                    Directory.Delete(nxDirectory, true);
                }

                // remove SW directory if no DSTV versions are persisting anymore
                if (currentDSTVInstances == 0 && Directory.Exists(swDirectory))
                {
                    Directory.Delete(swDirectory, true);
                }
            }
        }
        catch (Exception ex)
        {
            Log.NXError(ex);
        }
    }

    /// <summary>
    /// Compares if any SW or NX is installed on the system
    /// </summary>
    /// <returns>1 if SW is installed (with or without NX versions), -1 otherwise</returns>
    public static int NXAndOrSwInstalled()
    {
        // Both branches require SWX.Exists(), so the result is 1 exactly when it is true, whatever
        // the NX count.
        if ((NXRegistry.GetInstalledNXVersionsCount() == 0 && SWX.Exists()) || (NXRegistry.GetInstalledNXVersionsCount() > 0 && SWX.Exists()))
        {
            return 1;
        }
        else
        {
            return -1;
        }
    }


    public static void SoftClose()
    {
        // The message box hook is removed before exit. The double collect runs finalizers in
        // between so that objects they release can be reclaimed before Application.Exit.
        MessageBoxManager.Unregister();
        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();
        Application.Exit();
    }

    #endregion

    #endregion
}
}
