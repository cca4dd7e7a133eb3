using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;

using static VeltaRio.VeltaRio;
namespace VeltaRio
{
    /// <summary>
    /// The utility class that takes care of updating the NX-Client.
    /// </summary>
    internal static class NXUpdater
    {
        #region Private readonly vars

        /// <summary>
        /// Tag that represents the version as string in the xml.
        /// </summary>
        private const string VersionNumberTag = "versionnumber";

        /// <summary>
        /// Tag that represents the german text for the version changes as string in the xml.
        /// </summary>
        private const string DEChangelogTextTag = "de_text";

        /// <summary>
        /// Tag that represents the english text for the version changes as string in the xml.
        /// </summary>
        private const string ENChangelogTextTag = "en_text";

        /// <summary>
        /// Tag that represents the download url as string in the xml.
        /// </summary>
        private const string DownloadURLTag = "versionurl";

        #endregion

        #region Private static vars

        /// <summary>
        /// The variable that represents the currently installed version of the client.
        /// </summary>
        private static Version InstalledVersion { get; } = new Version(NX.VersionString);

        /// <summary>
        /// The variable that represents the current download folder for a client version.
        /// </summary>
        private static string DownloadFolder { get; set; }

        /// <summary>
        /// The variable that represents the current local ip.
        /// </summary>
        [SuppressMessage("Minor Code Smell", "S1450:Private fields only used as local variables in methods should become local variables", Justification = "<Pending>")]
        private static string IP { get; set; }

        /// <summary>
        /// The variable that represents the current continent.
        /// </summary>
        private static string Continent { get; set; } = "";

        /// <summary>
        /// The variable that represents the current country.
        /// </summary>
        private static string Country { get; set; } = "";

        private static bool ContinentOrCountryFailedClickedOK = false;
        #endregion

        #region Public Properties

        /// <summary>
        /// Information whether betas should be shown.
        /// </summary>
        public static bool ShowBetas { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Starts asynchronous downloading of the newest NX version & checks and deletes if needed old
        /// temporary directories and creates a task for deleting it after the app closes.
        /// </summary>
        /// <param name="createDeletionTask">Whether to create a task to delete the temporary folder after app closes.</param>
        public static string DownloadNewestVersion(bool createDeletionTask = true)
        {
            // Returns the download folder, or null when offline or when no URL is found. A null
            // newest version also ends at the URL check, because GetDownloadURLForVersion returns
            // null for a null version.
            if (!VeltaRioFrm.ValidInternetConnection)
            {
                return null;
            }

            // Null when offline, when the version request failed, or when the server listed no
            // versions.
            var newestVersion = GetNewestVersion();

            // A fresh, empty directory under the user's temp path. It stays in DownloadFolder,
            // which PackZIPFile later zips.
            DownloadFolder = GetTemporaryDirectory();

            // Get the download url for the version.
            var updateUrl = GetDownloadURLForVersion(newestVersion);
            if (updateUrl == null) { return null; }

            // Only one trailing slash is removed, so "…/files//" keeps one.
            if (updateUrl.EndsWith("/", StringComparison.OrdinalIgnoreCase))
            {
                updateUrl = updateUrl.Substring(0, updateUrl.Length - 1);
            }

            // build the full file path
            var fpath = Path.Combine(DownloadFolder);
            // Set before the download starts because PackZIPFile builds the archive name from
            // NX.SelectedVersion.
            NX.SelectedVersion = newestVersion;
            // fpath is the download folder as is, since Path.Combine with a single argument
            // returns that argument unchanged.
            NXDownloader.DownloadAsync(updateUrl, fpath, newestVersion);
            
            // Pass false when the folder must outlive the app.
            if (createDeletionTask) { HandlerTask.CreateTaskToDeleteTemporaryFolder(DownloadFolder); }

            return DownloadFolder;
        }

        /// <summary>
        /// Starts asynchronous downloading of the newest client version.
        /// </summary>
        /// <param name="toPath">The path the client should be downloaded to.</param>
        public static void DownloadNewestVersion(string toPath)
        {
            // Downloads into a folder the caller chooses. No temporary directory or deletion task
            // is created, and nothing is returned.
            if (!VeltaRioFrm.ValidInternetConnection)
            {
                return;
            }

            var newestVersion = GetNewestVersion();

            // toPath becomes the folder PackZIPFile zips.
            DownloadFolder = toPath;

            // Get the download url for the version.
            var downloadUrl = GetDownloadURLForVersion(newestVersion);

            if (downloadUrl.EndsWith("/", StringComparison.OrdinalIgnoreCase))
            {
                downloadUrl = downloadUrl.Substring(0, downloadUrl.Length - 1);
            }

            NX.SelectedVersion = newestVersion;
            NXDownloader.DownloadAsync(downloadUrl, DownloadFolder, newestVersion);
        }

        /// <summary>
        /// Starts asynchronous downloading of a specific version & checks and deletes if needed old
        /// temporary directories and creates a task for deleting it after the app closes.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <param name="createDeletionTask">Whether to create a task to delete the temporary folder after app closes.</param>
        public static string DownloadVersion(string version, bool createDeletionTask = true)
        {
            // The version string goes to the server as given. It is not checked against the list
            // of available versions.
            if (!VeltaRioFrm.ValidInternetConnection)
            {
                return null;
            }

            DownloadFolder = GetTemporaryDirectory();

            // Check whether download url is empty.
            var updateUrl = GetDownloadURLForVersion(version);
            if (updateUrl == null) { return null; }
            if (updateUrl.EndsWith("/", StringComparison.OrdinalIgnoreCase))
            {
                updateUrl = updateUrl.Substring(0, updateUrl.Length - 1);
            }

            // Build the full file path
            var fpath = Path.Combine(DownloadFolder);
            NX.SelectedVersion = version;
            NXDownloader.DownloadAsync(updateUrl, fpath, version);

            if (createDeletionTask) { HandlerTask.CreateTaskToDeleteTemporaryFolder(DownloadFolder); }

            return DownloadFolder;
        }

        /// <summary>
        /// Starts asynchronous downloading of a specific version & checks and deletes if needed old
        /// temporary directories and creates a task for deleting it after the app closes.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <param name="toPath">the path to download the version to.</param>
        public static void DownloadVersion(string version, string toPath)
        {
            if (!VeltaRioFrm.ValidInternetConnection)
            {
                return;
            }

            // Check whether download url is empty.
            var downloadUrl = GetDownloadURLForVersion(version);
            if (downloadUrl == null) { return; }
            // Set only once a URL exists, so a failed lookup leaves the previous DownloadFolder in
            // place for PackZIPFile.
            DownloadFolder = toPath;

            if (downloadUrl.EndsWith("/", StringComparison.OrdinalIgnoreCase))
            {
                downloadUrl = downloadUrl.Substring(0, downloadUrl.Length - 1);
            }

            NX.SelectedVersion = version;
            NXDownloader.DownloadAsync(downloadUrl, DownloadFolder, version);
        }

        /// <summary>
        /// Gets the download url for version.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <returns>URL to download the version from</returns>
        /// <remarks>Does not ensure that the version is available for download.</remarks>
        public static string GetDownloadURLForVersion(string version)
        {
            // Returns null when offline, for a null version, when the post takes more than three
            // seconds, on any error, or unless the reply holds exactly one url tag.
            if (!VeltaRioFrm.ValidInternetConnection)
            {
                return null;
            }

            if (version != null)
            {
                // A new id for each request. It is sent with the post and then used to fetch the
                // reply, so each call reads the XML for its own request.
                var id = Guid.NewGuid().ToString();

                var doc = new XmlDocument();
                try
                {
                    // Wait(3000) returns false after three seconds. Null is then returned while
                    // the post task may still be running. A post that fails within the time throws
                    // AggregateException here, which the catch below handles.
                    if (!Task.Run(async () => await HandlerPOST.RunPostNX(new Dictionary<string, string> { { "downloadurlforversion", version }, { "id", id } }).ConfigureAwait(false)).Wait(3000))
                    {
                        return null;
                    }

                    doc.LoadXml(HandlerXML.GetXMLContent(id));
                }
                catch (Exception e)
                {
                    Log.NXError(e);
                    return null;
                }
                var nodeList = doc.GetElementsByTagName(DownloadURLTag);

                // Zero or several url tags both give null.
                return nodeList.Count == 1 ? nodeList.Item(0).InnerText : null;
            }

            return null;
        }

        /// <summary>
        /// Gets the changelogs for all minor revisions of a specific for the same version.
        /// </summary>
        /// <param name="version">The version.</param>
        public static IEnumerable<ChangelogTuple> GetChangelogForVersion(string version)
        {
            // This is an iterator, so the connection check, the post and the parsing run only when
            // the result is enumerated. They run again on every new enumeration.
            if (!VeltaRioFrm.ValidInternetConnection)
            {
                yield break;
            }

            var id = Guid.NewGuid().ToString();

            var texturDE = " - ";
            var texturEN = " - ";

            // Request the changelog for the version from the server.
            var postData = new Dictionary<string, string>
            {
            {"changelogforversion", version },
            {"id", id }
            };
            
            // The bool from Wait is not used. The reply is read after at most three seconds,
            // whether or not the post has finished.
            Task.Run(async () => await HandlerPOST.RunPostNX(postData).ConfigureAwait(false)).Wait(3000);

            var content = HandlerXML.GetXMLContent(id);

            var doc = new XmlDocument();
            doc.LoadXml(content);
            var nodeListDE = doc.GetElementsByTagName(DEChangelogTextTag);
            var nodeListEN = doc.GetElementsByTagName(ENChangelogTextTag);

            // German and English texts are paired by position, so a count mismatch yields no
            // entries at all.
            if (nodeListDE.Count != nodeListEN.Count){
                yield break;
            }

            for (var i = 0; i < nodeListDE.Count; i++)
            {
                // Only the "\n\r" sequence becomes the platform newline. "\r\n" in the text stays
                // as it is.
                texturDE = nodeListDE.Item(i).InnerText.Replace("\n\r", Environment.NewLine);
                texturEN = nodeListEN.Item(i).InnerText.Replace("\n\r", Environment.NewLine);

                yield return new ChangelogTuple(version, texturDE, texturEN);
            }
        }

        /// <summary>
        /// Gets the newest available client version.
        /// </summary>
        public static string GetNewestVersion()
        {
            // Returns the highest version by CustomVersionStringComparer. Returns null when
            // offline, when the request failed, or when the list is empty.
            if (!VeltaRioFrm.ValidInternetConnection)
            {
                return null;
            }

            var versionXmlList = GetAllAvailableVersions(ShowBetas)?.ToList();
            if (versionXmlList == null) { return null; }
            // An ascending sort followed by Reverse gives descending order, so the first item is
            // the newest.
            versionXmlList.Sort(new CustomVersionStringComparer(StringComparer.CurrentCulture));
            versionXmlList.Reverse();

            // An empty list gives null.
            return versionXmlList.FirstOrDefault();
        }

        /// <summary>
        /// Gets the newest available client version.
        /// </summary>
        public static string GetNewestVersion(string forNX)
        {
            if (!VeltaRioFrm.ValidInternetConnection)
            {
                return null;
            }

            var versionXmlList = GetAllAvailableVersions(ShowBetas, forNX)?.ToList();
            if (versionXmlList == null) { return null; }
            versionXmlList.Sort(new CustomVersionStringComparer(StringComparer.CurrentCulture));
            versionXmlList.Reverse();

            // If the server lists no versions for forNX, First throws InvalidOperationException,
            // where the overload above returns null.
            return versionXmlList.First();
        }

        /// <summary>
        /// Checks whether an update for the client is available.
        /// </summary>
        private static bool NewerVersionAvailable()
        {
            switch (InstalledVersion.CompareTo(GetNewestVersion()))
            {
                case 0:
                case 1:
                    return false;

                case -1:
                    return true;
            }
            return false;
        }

        private static bool NewerVersionAvailable(string forNX)
        {
            switch (InstalledVersion.CompareTo(GetNewestVersion(forNX)))
            {
                case 0:
                case 1:
                    return false;

                case -1:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Requests all available versions from the server and returns them.
        /// </summary>
        public static IEnumerable<string> GetAllAvailableVersions(bool showBetas, string forNX)
        {
            // Same request as the overload below, but under the "getallversionsfornx" key with an
            // added "fornx" value. Returns null when offline or on a post or XML error. Otherwise
            // returns a lazy and possibly empty sequence of version texts.
            if (!VeltaRioFrm.ValidInternetConnection)
            {
                return null;
            }

            var id = Guid.NewGuid().ToString();

            // Runs before postData is built because Continent and Country are copied into it. If
            // no IP is found they keep their earlier values, which are "" on first use.
            UpdateCountryAndRegion();

            // Load the available versions from the server.
            var postData = new Dictionary<string, string>
            {
                {"getallversionsfornx", "" },
                {"forregion", Continent },
                {"forcountry", Country },
                {"showbetas", showBetas.ToString().ToLower(CultureInfo.InvariantCulture)},
                {"fornx", forNX },
                {"id", id }
            };

            try
            {
                // The bool from Wait is ignored, so the XML is read after at most three seconds. A
                // post that throws within that time surfaces as AggregateException and lands in
                // the catch.
                Task.Run(async () => await HandlerPOST.RunPostNX(postData).ConfigureAwait(false)).Wait(3000);
            }
            catch (Exception e)
            {
                Log.NXError(e);
                return null;
            }
            
            var doc = new XmlDocument();

            try
            {
                doc.LoadXml(HandlerXML.GetXMLContent(id));
            }
            catch (Exception e)
            {
                Log.NXError(e);
                return null;
            }

            // GetElementsByTagName matches versionnumber elements at any depth, in document order.
            var versionXmlList = doc.GetElementsByTagName(VersionNumberTag);

            // filter out only the version values and return.
            return GetAllAvailableVersions(versionXmlList);
        }

        /// <summary>
        /// Requests all available versions from the server and returns them.
        /// </summary>
        public static IEnumerable<string> GetAllAvailableVersions(bool showBetas)
        {
            if (!VeltaRioFrm.ValidInternetConnection)
            {
                return null;
            }

            var id = Guid.NewGuid().ToString();

            UpdateCountryAndRegion();

            // Load the available versions from the server.
            var postData = new Dictionary<string, string>
            {
                {"getallversions", "" },
                {"forregion", Continent },
                {"forcountry", Country },
                {"showbetas", showBetas.ToString().ToLower(CultureInfo.InvariantCulture)},
                {"id", id }
            };

            try
            {
                Task.Run(async () => await HandlerPOST.RunPostNX(postData).ConfigureAwait(false)).Wait(3000);
            }
            catch (Exception e)
            {
                Log.NXError(e);
                return null;
            }

            var doc = new XmlDocument();

            try
            {
                doc.LoadXml(HandlerXML.GetXMLContent(id));
            }
            catch (Exception e)
            {
                Log.NXError(e);
                return null;
            }

            var versionXmlList = doc.GetElementsByTagName(VersionNumberTag);

            // filter out only the version values and return.
            return GetAllAvailableVersions(versionXmlList);
        }

        /// <summary>
        /// Retrieves all available Versions for provided nodeList.
        /// </summary>
        /// <param name="nodeList">List of nodes.</param>
        private static IEnumerable<string> GetAllAvailableVersions(XmlNodeList nodeList)
        {
            // Yields lazily from the node list of the loaded document, one InnerText per
            // versionnumber element.
            for (var i = 0; i < nodeList.Count; i++)
            {
                yield return nodeList.Item(i).InnerText;
            }
        }

        /// <summary>
        /// Sends stats to the server.
        /// </summary>
        /// <param name="version">The version number of the provided installer/updater.</param>
        public static void UpdateStats(string version)
        {
            // Sends Continent and Country as they were last set and does not refresh them, so
            // before any version request both are "". The country loses its "%-" and "-%" wrapper:
            // "%-Germany-%" (11 chars) gives Substring(2, 7) = "Germany". Strings shorter than 4
            // characters are sent as they are.
            if (!VeltaRioFrm.ValidInternetConnection)
            {
                return;
            }

            // send the stats to the server.
            var postData = new Dictionary<string, string>
               {
                   {"updatestats", "" },
                   {"version", version },
                   {"region", Continent },
                   {"country", Country.Length >= 4 ? Country.Substring(2,Country.Length-4) : Country }
               };

            // Waits at most three seconds and ignores the result, so the method returns even while
            // the post is still running.
            Task.Run(async () => await HandlerPOST.RunPostNX(postData).ConfigureAwait(false)).Wait(3000);
        }

        /// <summary>
        /// Updates the Country as well as the Continent this user connects from.
        /// </summary>
        private static void UpdateCountryAndRegion()
        {
            // Looks up IP, continent and country on every call. Only the failure message is
            // limited to once.
            if (!VeltaRioFrm.ValidInternetConnection)
            {
                return;
            }

            IP = Localization.GetIPAddress();

            // With no IP address, Continent and Country keep their current values.
            if (string.IsNullOrEmpty(IP))
            {
                return;
            }

            var continent = Localization.GetContinentForIP(IP);
            var country = Localization.GetCountryForIP(IP);

            // If either lookup reports "failed", both values fall back to fixed defaults. The
            // message box appears only on the first failure in the process.
            if (continent.Equals("failed") || country.Equals("failed"))
            {
                if(!ContinentOrCountryFailedClickedOK)
                {
                    MessageBox.Show(LangStuff.GetText(294), "INFO", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    ContinentOrCountryFailedClickedOK = true;
                }
                
                Continent = "Europe";
                Country = "%-Germany-%";

                return;
            }

            Continent = continent;
            // Wrapped in "%-" and "-%". UpdateStats strips two characters from each end to undo
            // this.
            Country = "%-" + country + "-%";
        }

        /// <summary>
        /// Gets the temporary folder path for downloading. Neccesary to download the application.
        /// </summary>
        /// <returns>Full path to the temporary directory.</returns>
        public static string GetTemporaryDirectory()
        {
            // Draws random names until one is not an existing directory, then creates it and
            // returns the full path.
            string tempDirectory;

            do
            {
                tempDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            }
            while (Directory.Exists(tempDirectory));

            Directory.CreateDirectory(tempDirectory);

            return tempDirectory;
        }

        /// <summary>
        /// Converts an IEnumerable<Version> to an IEnumerable<string>
        /// </summary>
        /// <param name="versions">Versions to convert.</param>
        public static IEnumerable<string> ToStringEnumerable(IEnumerable<Version> versions)
        {
            if (versions != null)
            {
                foreach (var version in versions)
                {
                    yield return version.ToString();
                }
            }
        }

        /// <summary>
        /// Packs the current download folder as a zip to the targetPath.
        /// </summary>
        /// <param name="targetPath">The target path.</param>
        public static void PackZIPFile(string targetPath)
        {
            if (!string.IsNullOrEmpty(DownloadFolder))
            {
                var version = NX.SelectedVersion;
                var fullPath = DownloadFolder;
                // Version "1.2.3" gives "ssp_sw_1_2_3.zip".
                var zipName = "ssp_sw_" + version.Replace('.', '_') + ".zip";
                // A relative targetPath resolves against the current directory.
                var zipPath = Path.GetFullPath(targetPath + "\\" + zipName);

                // ZipFile.CreateFromDirectory throws IOException if the archive already exists, so
                // the old file is deleted only after the user says Yes. No returns without
                // writing.
                if (File.Exists(zipPath))
                {
                    var resultFDZIP = MessageBox.Show(string.Format(CultureInfo.InvariantCulture, LangStuff.GetText(86), zipName, targetPath),
                                                                  LangStuff.GetText(87),
                                                                  MessageBoxButtons.YesNo,
                                                                  MessageBoxIcon.Warning);
                    if (resultFDZIP == DialogResult.Yes)
                    {
                        File.Delete(zipPath);
                    } else { return; }
                }

                // Reset to the default cursor on both the error path and the success path.
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    // Zips the contents of the download folder. The folder itself is not an entry
                    // in the archive.
                    ZipFile.CreateFromDirectory(fullPath, zipPath);
                }
                catch (Exception e)
                {
                    Log.NXError(e);
                    MessageBox.Show("Error: \n\r" + e.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Cursor.Current = Cursors.Default;
                    return;
                }

                // Opens Explorer at the target folder, not at the zip.
                System.Diagnostics.Process.Start("explorer.exe", targetPath);

                Cursor.Current = Cursors.Default;
            }
            else
            {
                // Shown when DownloadFolder was never set, meaning no download has started in this
                // process.
                MessageBox.Show(LangStuff.GetText(85));
            }
        }

        #endregion
    }
}
