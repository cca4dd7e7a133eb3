using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.ServiceProcess;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Win32;

namespace VeltaRio
{
    using static VeltaRio;

    /// <summary>
    /// The licence server (LC): its installation (files, registry under ...\Zenledex GmbH\KLls, uninstall
    /// entry), its Windows service and the MAC address it is bound to.
    /// </summary>
    public static class LicenseServer
    {
        /// <summary>Name of the service and of its executable (Kl_LS.exe).</summary>
        public const string ServiceName = "Kl_LS";

        private const string InstallPathValue = "InstallPath";
        private const string VersionValue = "Version";
        private const string UninstallKey = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\Kl_LS";

        public static string InstallPath { get; set; } = "";

        /// <summary>MAC of another machine entered by hand ("0x" + 12 hex digits), "" for none.</summary>
        public static string CustomMacAddress { get; set; } = "";

        public static string CustomMacIPAddress { get; set; } = "";

        /// <summary>The MAC was picked in the adapter table after a hand-entered one.</summary>
        public static bool MacSelectedFromTable { get; set; }

        /// <summary>MAC the server is installed for (12 hex digits, "@ip" for another machine).</summary>
        public static string InstallMac { get; set; } = "";

        /// <summary>The wizard was started as the management tool of an installed product.</summary>
        public static bool IsVerwaltTool { get; set; }

        /// <summary>Version recorded by an installation, also one whose folder is gone.</summary>
        public static string OldLCVersionInstalled => ReadValueFromRegistry(VersionValue);

        private static string ExePath => Path.Combine(ReadValueFromRegistry(InstallPathValue), ServiceName + ".exe");

        /// <summary>An installation is recorded and its folder exists.</summary>
        public static bool CheckForExisitingInstallation()
        {
            string path = ReadValueFromRegistry(InstallPathValue);
            return !string.IsNullOrEmpty(path) && Directory.Exists(path);
        }

        /// <summary>
        /// -1 no installation, 0 the same version is installed, 1 an older one, 2 a newer one, -2 the
        /// installed version cannot be read.
        /// </summary>
        public static int CheckLSVersion()
        {
            if (!CheckForExisitingInstallation()) return -1;
            if (!System.Version.TryParse(OldLCVersionInstalled, out System.Version installed)) return -2;
            int compare = installed.CompareTo(new System.Version(InstProgramVersion));
            return compare == 0 ? 0 : compare < 0 ? 1 : 2;
        }

        /// <summary>
        /// Null for a usable MAC ("0x" and 12 hex digits, not all 0 or all F), else the message why not.
        /// </summary>
        public static string CheckIfMacAddressIsValid(string mac)
        {
            if (mac != null && Regex.IsMatch(mac, "^0x[0-9A-Fa-f]{12}$") &&
                !Regex.IsMatch(mac.Substring(2), "^(0{12}|[Ff]{12})$"))
                return null;
            return "'" + mac + "' " + LangStuff.GetText(150);
        }

        /// <summary>
        /// A usable MAC of a physical adapter (no loopback, tunnel or virtual adapter).
        /// </summary>
        public static bool CheckIfMacAddressIsValid(string adapterName, string mac)
        {
            if (CheckIfMacAddressIsValid(mac) != null) return false;
            string name = (adapterName ?? "").ToLowerInvariant();
            return !new[] { "loopback", "virtual", "vpn", "tunnel", "pseudo", "vmware", "hyper-v", "docker" }.Any(name.Contains);
        }

        /// <summary>
        /// The machine's network adapters with a MAC address, the unusable ones marked.
        /// </summary>
        public static List<MacTuple> GetNetworkAdapters()
        {
            var adapters = new List<MacTuple>();
            try
            {
                foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
                {
                    string hex = adapter.GetPhysicalAddress().ToString();
                    if (hex.Length != 12) continue;
                    string mac = "0x" + hex;
                    string name = string.IsNullOrEmpty(adapter.Description) || adapter.Description == adapter.Name
                        ? adapter.Name : adapter.Name + " (" + adapter.Description + ")";
                    adapters.Add(new MacTuple(name, mac, CheckIfMacAddressIsValid(name, mac)));
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
            return adapters;
        }

        public static void WriteMacToRegistry(string mac)
        {
            WriteValueToRegistry(LangStuff.GetVarValue("MAC Adresse"), mac);
        }

        public static bool IsServiceRegistered()
        {
            try
            {
                return ServiceController.GetServices().Any(s => s.ServiceName.Equals(ServiceName, StringComparison.OrdinalIgnoreCase));
            }
            catch (Exception e)
            {
                Log.Debug(e);
                return false;
            }
        }

        public static bool IsServiceRunning()
        {
            try
            {
                using (var service = new ServiceController(ServiceName))
                {
                    return service.Status == ServiceControllerStatus.Running;
                }
            }
            catch (Exception e)
            {
                Log.Debug(e);
                return false;
            }
        }

        public static void StartService()
        {
            using (var service = new ServiceController(ServiceName))
            {
                service.Start();
                service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(10));
            }
        }

        public static void StopService()
        {
            using (var service = new ServiceController(ServiceName))
            {
                service.Stop();
                service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(10));
            }
        }

        /// <summary>Registers Kl_LS.exe of the installation as an automatic service (sc create).</summary>
        public static void InstallService()
        {
            RunSc("create " + ServiceName + " binPath= \"" + ExePath + "\" start= auto");
        }

        public static void UninstallService()
        {
            RunSc("delete " + ServiceName);
        }

        private static void RunSc(string arguments)
        {
            try
            {
                using (Process sc = Process.Start(new ProcessStartInfo("sc.exe", arguments) { UseShellExecute = false, CreateNoWindow = true }))
                {
                    sc.WaitForExit(10000);
                    Log.InstallLog("sc " + arguments + " : " + sc.ExitCode.ToString(CultureInfo.InvariantCulture));
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
                Log.InstallLog("FAILED: sc " + arguments + " " + e.Message);
            }
        }

        /// <summary>Starts the installer again as the management tool of the licence server.</summary>
        public static void StartVerwalt()
        {
            try
            {
                Process.Start(Application.ExecutablePath, LangStuff.GetVarValue("ModifyParameter"));
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// A licence is requested from the vendor's licence service, which is not reachable from here:
        /// the request is refused.
        /// </summary>
        public static void LizenzAnfordern()
        {
            Log.Info("Licence request for MAC '" + ReadValueFromRegistry(LangStuff.GetVarValue("MAC Adresse")) + "' refused: no licence service.");
            MessageBox.Show(LangStuff.GetText(44), LangStuff.GetText(44), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>Opens the licence file of the installation in the text editor.</summary>
        public static void LizenzDateiBearbeiten()
        {
            try
            {
                Process.Start("notepad.exe", Path.Combine(ReadValueFromRegistry(InstallPathValue), ServiceName + ".lic"));
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Installs the licence server into InstallPath for InstallMac: copies the server, records it
        /// in the registry and as installed program, registers and starts the service. Returns at the
        /// copy, which runs in the background: the page disables its buttons, SetProgress(100) then
        /// enables Finish; a failure is shown as an error message.
        /// </summary>
        public static async void InstallLicServer()
        {
            try
            {
                KLForm.SetProgress(10, "");
                await Task.Yield(); // returns to the page even when the copy below is done at its await
                // the setup carries Kl_LS.exe beside the installer; without it the copy throws and the install fails
                string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ServiceName + ".exe");
                await Task.Run(() =>
                {
                    Directory.CreateDirectory(InstallPath);
                    File.Copy(source, Path.Combine(InstallPath, ServiceName + ".exe"), true);
                });
                KLForm.SetProgress(40, "");
                WriteValueToRegistry(InstallPathValue, InstallPath);
                WriteValueToRegistry(VersionValue, InstProgramVersion);
                WriteMacToRegistry(InstallMac);
                WriteValueToRegistry(UninstallKey, "DisplayName", "Zenledex License Server", false);
                WriteValueToRegistry(UninstallKey, "Publisher", "Zenledex GmbH", false);
                WriteValueToRegistry(UninstallKey, "DisplayVersion", InstProgramVersion, false);
                WriteValueToRegistry(UninstallKey, "InstallLocation", InstallPath, false);
                WriteValueToRegistry(UninstallKey, "UninstallString", Application.ExecutablePath + " " + LangStuff.GetVarValue("UninstallParameter"), false);
                KLForm.SetProgress(70, "");
                InstallService();
                if (IsServiceRegistered()) StartService();
                Log.InstallLog("Licence server installed in " + InstallPath);
                KLForm.SetProgress(100, "");
            }
            catch (Exception e)
            {
                Log.Error(e);
                Log.InstallLog("FAILED: licence server install. " + e.Message);
                MessageBox.Show("Error: \n\r" + e.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Stops and removes the service, deletes the installation folder and its registry entries.
        /// </summary>
        public static void UninstallLicServer()
        {
            KLForm.SetLCUninstallProgress(10, "");
            try
            {
                if (IsServiceRunning()) StopService();
                if (IsServiceRegistered()) UninstallService();
                string path = ReadValueFromRegistry(InstallPathValue);
                KLForm.SetLCUninstallProgress(50, "");
                if (!string.IsNullOrEmpty(path) && Directory.Exists(path)) Directory.Delete(path, true);
                Registry.LocalMachine.DeleteSubKeyTree((NXRegistry.RegistryPath + registrySubpath1 + registrySubpath2).TrimStart('\\'), false);
                RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).DeleteSubKeyTree(UninstallKey, false);
                Log.InstallLog("Licence server uninstalled from " + path);
            }
            catch (Exception e)
            {
                Log.Error(e);
                Log.InstallLog("FAILED: licence server uninstall. " + e.Message);
            }
            KLForm.SetLCUninstallProgress(100, "");
        }
    }
}
