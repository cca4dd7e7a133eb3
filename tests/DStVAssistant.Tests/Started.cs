using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using Xunit;
using DStVAssistant;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DStVAssistant.Tests
{
    /// <summary>
    /// Does what the installer and the host do, once per test run: writes the registry keys the start reads (install
    /// folder = the test binaries, licence server on this machine), connects the add-in to a stand-in host and opens a
    /// part, the active document of the tests. The add-in's fixed C:\ProgramData\... files are files in that folder.
    /// </summary>
    internal static class Started
    {
        internal static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;
        internal static readonly SldWorksClass App = new SldWorksClass();
        internal static readonly bool Connected;

        [DllImport("libc")]
        private static extern int symlink(string target, string link);
        [DllImport("libc")]
        private static extern int unlink(string path);

        static Started()
        {
            Directory.SetCurrentDirectory(Folder);
            // MONO_IOMAP (CI) maps the C:\ProgramData\... path of the profile database for .NET's file calls (the start
            // copies the seed there) but not for SQLite's: a link made after the start makes both the same file.
            bool iomap = Environment.GetEnvironmentVariable("MONO_IOMAP") != null;
            string profiles = DStVAssistant.ProfileDatabase.ProfileDatabase.DatabasePath;
            if (iomap)
                Directory.CreateDirectory(Path.GetDirectoryName(profiles));
            AddinHost.WpfTypesForMono.Register(typeof(DStVAssistantAddin).Assembly.Location);
            // Only this install: installs left by other runs (the VeltaRio tests write some) would make the start refuse.
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Zenledex GmbH\DStVAssistant", false);
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Zenledex GmbH\DStVAssistant"))
            {
                key.SetValue("Server", "127.0.0.1");
                key.SetValue("Port", "47392");
                using (var install = key.CreateSubKey("DStVA 1.0.0"))
                {
                    install.SetValue("Activated", 1, RegistryValueKind.DWord);
                    install.SetValue("InstallPath", Folder);
                }
            }
            Connected = new DStVAssistantAddin().ConnectToSW(App, 1);
            if (iomap)
            {
                unlink(Path.Combine(Folder, profiles));
                symlink(Path.Combine(Folder, profiles.Replace('\\', '/')), Path.Combine(Folder, profiles));
            }
            string part = Path.Combine(Folder, "Frame.SLDPRT");
            File.WriteAllText(part, "");
            int errors = 0, warnings = 0;
            App.OpenDoc6(part, (int)swDocumentTypes_e.swDocPART, 0, "", ref errors, ref warnings);
        }

        internal static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
