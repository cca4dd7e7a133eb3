using System;
using System.IO;
using Microsoft.Win32;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swpublished;
using Zenledex.AluFrame;

namespace AluFrame.Tests
{
    /// <summary>
    /// Does what the host and the installer do: writes the registry keys the start reads (install
    /// folder = the test binaries, licence server on this machine), clears the add-in's cache
    /// folder and connects the add-in to a stand-in host.
    /// </summary>
    public sealed class AddinHost : IDisposable
    {
        internal const int LicensePort = 47391;

        public SldWorksClass App { get; } = new SldWorksClass();
        public Addin Addin { get; } = new Addin();
        public bool Connected { get; }

        /// <summary>
        /// Mono has no WPF: the start stops at the task pane (its WPF control), after the databases,
        /// the pages and the toolbar are in place; its error dialog cannot load either.
        /// </summary>
        public bool WpfMissing { get; }

        public static string CacheFolder => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Zenledex", "AluFrame Assistant");

        public AddinHost(bool enableBeamParsing = false, bool clearCache = true)
        {
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Zenledex GmbH\AluFrameSw"))
            {
                key.SetValue("Server", "127.0.0.1");
                key.SetValue("Port", LicensePort.ToString());
                key.SetValue("EnableBeamParsing", enableBeamParsing ? 1 : 0, RegistryValueKind.DWord);
                using (var dev = key.CreateSubKey(@"SW 2023\dev"))
                {
                    dev.SetValue("Activated", 1, RegistryValueKind.DWord);
                    dev.SetValue("InstallPath", AppDomain.CurrentDomain.BaseDirectory);
                }
            }
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            if (clearCache && Directory.Exists(CacheFolder))
                Directory.Delete(CacheFolder, true);
            try
            {
                Connected = ((ISwAddin)Addin).ConnectToSW(App, 1);
            }
            catch (Exception ex) when (ex.Message.Contains("PresentationFramework"))
            {
                WpfMissing = true;
            }
        }

        /// <summary>
        /// Opens a saved, empty assembly in the host and makes it the active document.
        /// </summary>
        public AssemblyDocClass OpenAssembly()
        {
            var assembly = new AssemblyDocClass(Path.Combine(DocumentFolder.FullName, "Frame.SLDASM"));
            App.Documents.Add(assembly);
            int error = 0;
            App.ActivateDoc3(assembly.GetTitle(), false, 0, ref error);
            return assembly;
        }

        /// <summary>
        /// Where the documents of a test are saved; removed afterwards.
        /// </summary>
        public DirectoryInfo DocumentFolder { get; } = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "aluframe-tests-" + Guid.NewGuid().ToString("N")));

        public object Call(string callback) => App.CallAddinCallback(callback);

        public void Dispose()
        {
            if (Connected || WpfMissing)
                ((ISwAddin)Addin).DisconnectFromSW();
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            DocumentFolder.Delete(true);
        }
    }
}
