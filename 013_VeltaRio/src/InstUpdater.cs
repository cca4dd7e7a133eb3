/*
 * Asks the update server, by POST, which versions of a program exist and where each one downloads
 * from. Each request carries a fresh GUID id, and the answer is then read as XML through
 * HandlerXML.GetXMLContent(id). The newest version is picked by sorting. The download methods
 * create a unique temporary folder, start InstDownloader on the URL and can schedule that folder's
 * removal. The Start*Installer methods find the one installer file, build its command line, close
 * the application and launch it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;

namespace VeltaRio {
	internal static class InstUpdater {
		/// <summary>
		/// Element names looked up in the server replies: one per available version, and one
		/// holding the download URL.
		/// </summary>
		private const string VersionNumberTag = "versionnumber";
		private const string DownloadURLTag = "versionurl";
		private const string DownloadZipName = "Inst_{0}.zip";
		/// <summary>
		/// When no URL can be found, the new empty folder is still returned and no deletion task is
		/// created for it.
		/// </summary>
		public static string DownloadNewestVersion(string forProgram, bool createDeletionTask = true) {
			var version = GetNewestVersion(forProgram);
			var path = GetTemporaryDirectory();
			var url = GetDownloadURLForVersion(version, forProgram);
			if (url == null) {
				return path;
			}
			// A single trailing slash is dropped, so "…/Inst.zip/" becomes "…/Inst.zip".
			if (url.EndsWith("/", StringComparison.OrdinalIgnoreCase)) {
				url = url.Substring(0, url.Length - 1);
			}
			// Path.Combine with one argument returns it unchanged, so the target passed on is the
			// temporary folder itself.
			var saveFilePath = Path.Combine(path);
			InstDownloader.DownloadAsync(url, saveFilePath);
			if (createDeletionTask) {
				HandlerTask.CreateTaskToDeleteTemporaryFolder(path);
			}
			return path;
		}

		/// <summary>
		/// Writes into a folder chosen by the caller, so no temporary folder or deletion task is
		/// made here.
		/// </summary>
		private static void DownloadNewestVersion(string toPath, string forProgram) {
			var version = GetNewestVersion(forProgram);
			var url = GetDownloadURLForVersion(version, forProgram);
			if (url.EndsWith("/", StringComparison.OrdinalIgnoreCase)) {
				url = url.Substring(0, url.Length - 1);
			}
			var saveFilePath = Path.Combine(toPath);
			InstDownloader.DownloadAsync(url, saveFilePath);
		}

		public static string DownloadVersion(string version, string forProgram, bool createDeletionTask = true) {
			var path = GetTemporaryDirectory();
			var url = GetDownloadURLForVersion(version, forProgram);
			if (url.EndsWith("/", StringComparison.OrdinalIgnoreCase)) {
				url = url.Substring(0, url.Length - 1);
			}
			var saveFilePath = Path.Combine(path);
			InstDownloader.DownloadAsync(url, saveFilePath);
			if (createDeletionTask) {
				HandlerTask.CreateTaskToDeleteTemporaryFolder(path);
			}
			return path;
		}

		private static void DownloadVersion(string version, string forProgram, string toPath) {
			var url = GetDownloadURLForVersion(version, forProgram);
			if (url.EndsWith("/", StringComparison.OrdinalIgnoreCase)) {
				url = url.Substring(0, url.Length - 1);
			}
			var saveFilePath = Path.Combine(toPath);
			InstDownloader.DownloadAsync(url, saveFilePath);
		}

		/// <summary>
		/// Returns null when there is no connection, no version, a POST that does not finish within
		/// three seconds, any exception, or a reply without exactly one URL element.
		/// </summary>
		public static string GetDownloadURLForVersion(string version, string forProgram) {
			if (!VeltaRioFrm.ValidInternetConnection) {
				return null;
			}
			if (version == null) {
				return null;
			}
			// The GUID links this request to the reply file the server stores under that id.
			var id = Guid.NewGuid().ToString();
			var postData = new Dictionary<string, string> { { "downloadurlforversion", version }, { "forprogram", forProgram }, { "id", id } };
			var xmldoc = new XmlDocument();
			try {
				var threadReloadMotd = System.Threading.Tasks.Task.Run(async () => { await HandlerPOST.RunPostInst(postData); });
				if (!threadReloadMotd.Wait(3000)) {
					return null;
				}
				xmldoc.LoadXml(HandlerXML.GetXMLContent(id));
			} catch (Exception e) {
				VeltaRio.Log.Error(e);
				return null; // Bei einem Fehler, gebe nichts zurück - keep it simple
			}
			var versionList = xmldoc.GetElementsByTagName(DownloadURLTag);

			return versionList.Count == 1 ? versionList.Item(0).InnerText : null;
		}

		public static string GetNewestVersion(string forProgram) {
			if (!VeltaRioFrm.ValidInternetConnection) {
				return null;
			}
			var availableversions = GetAllAvailableVersions(forProgram)?.ToList();
			if (availableversions != null) {
				// Sorts in ascending order and then reverses, so First() yields the highest
				// version by the custom comparer. The list is never empty here, because
				// GetAllAvailableVersions returns null rather than an empty sequence.
				availableversions.Sort(new CustomVersionStringComparer(StringComparer.CurrentCulture));
				availableversions.Reverse();
				return availableversions.First();
			}
			return null;
		}

		public static IEnumerable<string> GetAllAvailableVersions(string forProgram) {
			if (!VeltaRioFrm.ValidInternetConnection) {
				return null;
			}
			var id = Guid.NewGuid().ToString();
			var postData = new Dictionary<string, string> { { "getallversions", "" }, { "forprogram", forProgram }, { "id", id } };
			try {
				var threadReloadMotd = System.Threading.Tasks.Task.Run(async () => { await HandlerPOST.RunPostInst(postData); });
				// Unlike GetDownloadURLForVersion, the wait result is ignored, so the reply is
				// fetched even if the POST has not finished within three seconds.
				threadReloadMotd.Wait(3000);
			} catch (Exception e) {
				VeltaRio.Log.Error(e);
				return null; // Bei einem Fehler, gebe nichts zurück - keep it simple
			}
			var xmldoc = new XmlDocument();
			try {
				xmldoc.LoadXml(HandlerXML.GetXMLContent(id));
			} catch (Exception e) {
				VeltaRio.Log.Error(e);
				return null; // Bei einem Fehler, gebe nichts zurück - keep it simple
			}
			var versionList = xmldoc.GetElementsByTagName(VersionNumberTag);
			return versionList.Count > 0 ? GetAllAvailableVersions(versionList) : null;
		}

		/// <summary>
		/// Yields lazily; GetNewestVersion materialises it with ToList before sorting.
		/// </summary>
		private static IEnumerable<string> GetAllAvailableVersions(XmlNodeList nodeList) {
			for (var i = 0; i < nodeList.Count; i++) {
				yield return nodeList.Item(i).InnerText;
			}
		}

		/// <summary>
		/// The installer is searched for recursively by the file pattern from LangStuff, and
		/// exactly one match is required. With parameter prefix P, SW version 2020 and version 3.1,
		/// the arguments become "Psw2020ssp3.1".
		/// </summary>
		public static void StartSWInstaller(string downloadPath, string version) {
			var filePaths = Directory.GetFiles(downloadPath, LangStuff.GetVarValue("Installer Datei"), SearchOption.AllDirectories);
			if (filePaths.Length == 1) {
				var startInfo = new ProcessStartInfo(filePaths.First(), LangStuff.GetVarValue("SWSSPToVersionParameter") + "sw" + SWX.SWVersionToInstallFor + "ssp" + version);
				// The application is closed before the installer process is started.
				VeltaRio.KLForm.directClose = true;
				VeltaRio.SoftClose();
				Process.Start(startInfo);
			} else {
				VeltaRio.Log.Error("FEHLER: Mehr als eine Installer Datei im Ordner '" + downloadPath + "' gefunden.");
			}
		}

		/// <summary>
		/// Same flow as StartSWInstaller, with the DSTV parameter prefix and "dstv" in place of
		/// "ssp".
		/// </summary>
		public static void StartDstvInstaller(string downloadPath, string version) {
			var filePaths = Directory.GetFiles(downloadPath, LangStuff.GetVarValue("Installer Datei"), SearchOption.AllDirectories);
			if (filePaths.Length == 1) {
				var startInfo = new ProcessStartInfo(filePaths.First(), LangStuff.GetVarValue("SWDSTVToVersionParameter") + "sw" + SWX.SWVersionToInstallFor + "dstv" + version);
				VeltaRio.KLForm.directClose = true;
				VeltaRio.SoftClose();
				Process.Start(startInfo);
			} else {
				VeltaRio.Log.Error("FEHLER: Mehr als eine Installer Datei im Ordner '" + downloadPath + "' gefunden.");
			}
		}

		/// <summary>
		/// Takes both versions from the NX statics instead of from a parameter, producing for
		/// example "PNX12SSP3.1".
		/// </summary>
		private static void StartNXInstaller(string downloadPath) {
			var filePaths = Directory.GetFiles(downloadPath, LangStuff.GetVarValue("Installer Datei"), SearchOption.AllDirectories);
			if (filePaths.Length == 1) {
				var startInfo = new ProcessStartInfo(filePaths.First(), LangStuff.GetVarValue("NXSSPToVersionParameter") + "NX" + NX.NXVersion + "SSP" + NX.SelectedVersion);
				VeltaRio.KLForm.directClose = true;
				VeltaRio.SoftClose();
				Process.Start(startInfo);
			} else {
				VeltaRio.Log.Error("FEHLER: Mehr als eine Installer Datei im Ordner '" + downloadPath + "' gefunden.");
			}
		}

		/// <summary>
		/// The SW installer runs only when a download path and an SW selection exist with no NX
		/// selection, and the NX installer only in the reverse case. Any other combination is
		/// logged as an error.
		/// </summary>
		public static void StartDownloadedInstaller() {
			if (!string.IsNullOrEmpty(InstDownloader.DownloadedVersionPath) && !string.IsNullOrEmpty(SWX.SelectedVersion) && string.IsNullOrEmpty(NX.SelectedVersion)) {
				StartSWInstaller(InstDownloader.DownloadedVersionPath, SWX.SelectedVersion);
			} else if (!string.IsNullOrEmpty(InstDownloader.DownloadedVersionPath) && string.IsNullOrEmpty(SWX.SelectedVersion) && !string.IsNullOrEmpty(NX.SelectedVersion)) {
				StartNXInstaller(InstDownloader.DownloadedVersionPath);
			} else {
				VeltaRio.Log.Error(new ArgumentNullException(InstDownloader.DownloadedVersionPath));
			}
		}

		/// <summary>
		/// Draws random names until one does not exist yet, then creates that folder.
		/// </summary>
		private static string GetTemporaryDirectory() {
			var tempFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			while (Directory.Exists(tempFolder)) {
				tempFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			}
			Directory.CreateDirectory(tempFolder);
			return tempFolder;
		}
	}
}
