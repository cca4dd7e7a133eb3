/*
 * Hosts the add-in inside SolidWorks, which calls IdentifyToSW and ConnectToSW to start it and
 * DisconnectFromSW to stop it. On connect, the instance publishes itself through the static
 * Instance field and hands over to ConnectAddin. It then sets up the part database, the profile
 * database, the error dialog icon and the command bar, and runs an update check. ReadRegistry
 * supplies the license server and port and fills InstallPath. InitializeLicensing opens the
 * license connection, whose expiry event shows a stop message, and DisconnectLicensing undoes it.
 * InstallPath and LicenseClient are read right after ConnectAddin returns, so both must be set by
 * then.
 */
using Zenledex.Core.AddinHandling;
using Zenledex.Core.AddinHandling.Networking;
using Zenledex.Core.Wrapper;
using log4net;
using Microsoft.Win32;
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using AddinCallbacks = DStVAssistant.AddinClasses.AddinCallbacks;
using aswConst = SolidWorks.Interop.swconst;
using aswPublish = SolidWorks.Interop.swpublished;
using CommandBar = DStVAssistant.AddinClasses.CommandBar;

namespace DStVAssistant
{
	[Guid("8682ac17-759d-4539-97bf-1be365096540")]
    [ComVisible(true)]
    public partial class DStVAssistantAddin : ISolidWorksAddin<AddinCallbacks>, aswPublish.ISwAddin, aswPublish.ISwPEManager
    {
		private static readonly ILog log = LogManager.GetLogger(typeof(DStVAssistantAddin));
		/// <summary>
		/// Set at the start of ConnectToSW; the static messengerInstance accessor dereferences it,
		/// so static callers must run after connect.
		/// </summary>
		internal static DStVAssistantAddin Instance;
        public ApplicationInformation ApplicationInformation
        {
            get
            {
                // A new object is built on each read, so callers share no state through it.
                return new ApplicationInformation("DStV Assistant", "DStVA", "Zenledex GmbH", "Zenledex", "support@vendor.example", "DStVAssistant");
            }
        }

        public Zenledex.Core.Application Application { get; set; }
        public SolidWorks.Interop.sldworks.SldWorks SwApp { get; set; }
        public AddinCallbacks CallbackInstance { get; set; }

        /// <summary>
        /// Created by InitializeLicensing; cancelling it in DisconnectLicensing stops the license
        /// connection started with its token.
        /// </summary>
        CancellationTokenSource tokenSource;

        internal static Messenger messengerInstance
        {
            get
            {
                return Instance.MessengerInstance;
            }
        }

        /// <summary>
        /// Static, so it is reachable without the instance; InitializeLicensing assigns it and
        /// DisconnectLicensing sets it back to null.
        /// </summary>
        internal static LicenseClient LicenseClient
        {
            get;
            private set;
        }

        /// <summary>
        /// The installation path
        /// </summary>
        public string InstallPath { get; private set; }
        /// <summary>
        /// Version text taken from the activated registry subkey name, e.g. "1.4" from a subkey
        /// "DStVA 1.4"; empty when the name lacks that prefix.
        /// </summary>
        public string FullVersionAsString { get; private set; }
        /// <summary>
        /// The checkupdate tool installation path
        /// </summary>
		public string CheckUpdateToolFilePath { get; private set; }

        public CommandBar CommandBar { get; private set; }

        /// <summary>
        /// Reads server and port from HKLM\SOFTWARE\Zenledex GmbH\DStVAssistant and fills
        /// InstallPath, FullVersionAsString and CheckUpdateToolFilePath as side effects. Throws if
        /// the key, either value or an activated install path is missing.
        /// </summary>
        public void ReadRegistry(out string port, out string server)
        {
            server = "";
            port = "";
            // Each level may be missing; the null-conditional opens let any missing key reach the
            // single null check below.
            RegistryKey localMachine = Registry.LocalMachine.OpenSubKey("SOFTWARE");
            RegistryKey zenledexRegistry = localMachine?.OpenSubKey("Zenledex GmbH");
            RegistryKey assistantRegistry = zenledexRegistry?.OpenSubKey("DStVAssistant");

            if (assistantRegistry is null)
            {
                throw new Exception(string.Format(Resources.GlobalResources.brokenInstallation, "DStV Assistant"));
            }
            server = assistantRegistry.GetValue("Server") as string;
            port = assistantRegistry.GetValue("Port") as string;
			// if one or both values are missing, the installation is broken anyway
            if (string.IsNullOrEmpty(server) || string.IsNullOrEmpty(port))
            {
                throw new Exception(string.Format(Resources.GlobalResources.brokenInstallation, "DStV Assistant"));
            }
            // Name of the subkey that groups installs per SolidWorks year version; the loop looks
            // inside it when that subkey is not itself activated.
            string solidworksVersion = "SW " + Zenledex.Core.Solidworks.GetSolidworksYearVersion();

			foreach (string subKeyName in assistantRegistry.GetSubKeyNames())
            {
                RegistryKey version = assistantRegistry.OpenSubKey(subKeyName);
                // Activated must be a non-zero integer value; a string value or zero does not
                // count. The first activated subkey wins and ends the search.
                if (version?.GetValue("Activated") is int activatedIt && activatedIt != 0)
                {
                    InstallPath = version.GetValue("InstallPath") as string;
                    // The version is the second space-separated part, taken only when the first
                    // part is DStVA in any letter case.
                    string[] subKeyParts = subKeyName.Split(' ');
                    FullVersionAsString = "";
                    if (string.Equals(subKeyParts[0], "DStVA", StringComparison.OrdinalIgnoreCase))
                    {
                        if (subKeyParts.Length >= 2)
                        {
                            FullVersionAsString = subKeyParts[1];
                        }
                        else
                        {
                            log.Error($"Subkeyname not as expected: {version.Name}");
                        }
                    }
                    break;
                }
                else if (subKeyName.Equals(solidworksVersion, StringComparison.OrdinalIgnoreCase))
                {
                    // Same rule one level down: the first activated child of the matching year key
                    // supplies InstallPath and the version.
                    foreach (string swYearName in version.GetSubKeyNames())
                    {
                        RegistryKey swYearVersion = version.OpenSubKey(swYearName);
                        if (swYearVersion?.GetValue("Activated") is int activatedVersion && activatedVersion != 0)
                        {
                            InstallPath = swYearVersion.GetValue("InstallPath") as string;
                            string[] swfullVersion = swYearName.Split(' ');
                            FullVersionAsString = string.Empty;
                            if (string.Equals(swfullVersion[0], "DStVA", StringComparison.OrdinalIgnoreCase))
                            {
                                if (swfullVersion.Length >= 2)
                                {
                                    FullVersionAsString = swfullVersion[1];
                                }
                                else
                                {
                                    log.Error($"Sub-key name not as expected: {swYearName}");
                                }
                            }
                            break;
                        }
                    }
                    // The outer loop ends only if an activated child was found; otherwise the
                    // remaining subkeys are still scanned.
                    if (InstallPath != null)
                    {
                        break;
                    }
                }
            }
			// Optional value; when absent, CheckUpdateToolFilePath keeps whatever it held before.
			string checkUpdatePath = assistantRegistry.GetValue("checkUpdatePath") as string;
			if (checkUpdatePath != null)
			{
				CheckUpdateToolFilePath = checkUpdatePath;
			}

			// if there is still no version, throw error as the installation is probably broken
			if (string.IsNullOrEmpty(InstallPath))
            {
                // Also reached when an activated subkey has no InstallPath value or holds it as a
                // non-string.
                throw new Exception(string.Format(Resources.GlobalResources.brokenInstallation, "DStV Assistant"));
            }
        }

		public void InitializeLicensing(string server, string port)
		{
            // A fresh token source per call; its token is the only handle DisconnectLicensing has
            // to stop the connection.
            tokenSource = new CancellationTokenSource();
            CancellationToken cancellationToken = tokenSource.Token;
			
            // The registry keeps the port as text, so a non-numeric value is rejected here before
            // any client is built.
            if(!int.TryParse(port, out int portInt) )
			{
                throw new ArgumentException("Could not parse value", nameof(port));
			}

            LicenseClient = new LicenseClient(new LicenseData("DStV Assistant", "<LICENSE_SECRET>", "<LICENSE_APP_ID>", "003_"), server, portInt);
            // Subscribed before StartConnection, so the handler is in place from the moment the
            // client runs.
            LicenseClient.RaiseLicenseExpiredEvent += HandleLicenseExpiredEvent;

			LicenseClient.StartConnection(cancellationToken, "Communicaton");
		}

        public void DisconnectLicensing()
        {
			// Precondition: InitializeLicensing has run, since LicenseClient and tokenSource are
			// used directly here.
			LicenseClient.RaiseLicenseExpiredEvent -= HandleLicenseExpiredEvent;
			tokenSource.Cancel();
			LicenseClient = null;
        }

        private static void HandleLicenseExpiredEvent(object sender, EventArgs e)
        {
			// Static handler, so the same method reference is removed again in
			// DisconnectLicensing; it shows a message with a stop icon and a single OK button.
			Messenger.SendMessageToUserStatic(string.Format(Resources.GlobalResources.licenseError, "DStV Assistant"),
				aswConst.swMessageBoxIcon_e.swMbStop,
				aswConst.swMessageBoxBtn_e.swMbOk,
				"DStV Assistant");
        }

        public global::System.IO.Stream GetLog4NetConfigFile()
        {
            var _assembly = Assembly.GetExecutingAssembly();
            // GetManifestResourceStream returns null when no embedded resource has this name.
            global::System.IO.Stream result = _assembly.GetManifestResourceStream("DStVAssistant.Resources.Log4Net.DStVA.config");
            return result;
        }

        public bool ConnectToSW(object ThisSW, int Cookie)
        {
            // Set before anything else so code reached from ConnectAddin and the later steps can
            // use the static accessors.
            Instance = this;
            bool results = this.ConnectAddin(ThisSW, Cookie);
            // SetupSSPDatabase swallows its own failure, so startup continues without the part
            // database.
            SetupSSPDatabase();
            DStVAssistant.ProfileDatabase.ProfileDatabase.InitializeDatabase();
            // Needs InstallPath from ReadRegistry; Path.Combine throws if it is still null.
            Zenledex.Core.ErrorHandling.ErrorReportDialog.InjectIconLocation(Path.Combine(InstallPath, "DeployData", "Icons", "nc_export_32.png"));
            CommandBar = new CommandBar();
            new AddinClasses.VersionChecker().WarnIfUpdateAvailable();
			// LicenseClient must be set by now, or reading its status throws.
			log.Info(string.Format(CultureInfo.InvariantCulture, "Startup successfull:\n{0}", LicenseClient.StatusString));
            return results;
        }

        public bool DisconnectFromSW()
        {
            // The command bar's COM objects are released before the base disconnect runs.
            CommandBar.ReleaseComObjects();
            return this.DisconnectAddin();
        }

        private void SetupSSPDatabase()
        {
            string path = Settings.PathSettings.Instance.AllaRelDatabasePath;
            // Injects only when no database is set yet, so a repeated connect keeps the existing
            // connection.
            if(Zenledex.Part.PartSettings.InjectedDatabase == null)
            {
                try
                {
                    Zenledex.Part.PartSettings.InjectedDatabase = new Zenledex.Database.NewConnection(path);
                }
                catch
                {
                    // The failure is logged and swallowed, and InjectedDatabase stays null.
                    log.Warn("Could not setup SSP database");
                }
            }
        }

        public void IdentifyToSW(object rawClassFactory)
        {
            object extStatusObj;

            // SetPartnerKey reports its outcome as an int, which is cast here to the entitlement
            // status enum.
            aswConst.swPartnerEntitlementStatus_e stateStatus = (aswConst.swPartnerEntitlementStatus_e)((SolidWorks.Interop.sldworks.SwPEClassFactory)rawClassFactory).SetPartnerKey("<PARTNER_KEY>", out extStatusObj);

            // Any status other than Ok is only logged, and loading continues.
            if (stateStatus != aswConst.swPartnerEntitlementStatus_e.swPartnerEntitlementStatus_Ok)
            {
				log.Error(stateStatus);
            }
        }
    }
}
