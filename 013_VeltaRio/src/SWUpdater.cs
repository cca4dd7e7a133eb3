using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;

using static VeltaRio.VeltaRio;
namespace VeltaRio
{
    /// <summary>
    /// The utility class that takes care of updating the switch software.
    /// </summary>
    internal static class SWUpdater
    {
        #region Private readonly vars

        /// <summary>
        /// Tag that represents the version as string in the xml.
        /// </summary>
        private const string VersionNumberTag = "versionnumber";

        /// <summary>
        /// Tag that represents the minimum switch version for which this version is availabile as string in the xml.
        /// </summary>
        private const string MinSWVersionTag = "minswversion";

        /// <summary>
        /// Tag that represents the maximum switch version for which this version is availabile as string in the xml.
        /// </summary>
        private const string MaxSWVersionTag = "maxswversion";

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
        [SuppressMessage("CodeQuality", "IDE0052:Entferne nicht gelesene private Member", Justification = "<Ausstehend>")]
        private static string IP { get; set; }

        /// <summary>
        /// The variable that represents the current continent.
        /// </summary>
        private static string Continent { get; set; } = "";

        /// <summary>
        /// The variable that represents the current country.
        /// </summary>
        private static string Country { get; set; } = "";

        #endregion

        #region Public Properties

        /// <summary>
        /// Information whether betas should be shown.
        /// </summary>
        public static bool ShowBetas { get; set; }

        /// <summary>
        /// Indicates whether a error during the retrieval of the versions occured.
        /// </summary>
        public static bool VersionRequestError { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Starts asynchronous downloading of a specific version & checks and deletes if needed old
        /// temporary directories and creates a task for deleting it after the app closes.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <param name="toPath">the path to download the version to.</param>
        public static void DownloadVersion(string version, string toPath)
        {
            // Returns without changing state when no URL is found. DownloadFolder and
            // SWX.SelectedVersion are set only after a URL exists.
            if (!VeltaRioFrm.ValidInternetConnection)
            {
                return;
            }

            // Check whether download url is empty.
            var downloadUrl = GetDownloadURLForVersion(version);
            if (string.IsNullOrEmpty(downloadUrl))
            {
                return;
            }

            DownloadFolder = toPath;

            // Only one trailing slash is removed.
            if (downloadUrl.EndsWith("/", StringComparison.OrdinalIgnoreCase))
            {
                downloadUrl = downloadUrl.Substring(0, downloadUrl.Length - 1);
            }

            // PackZIPFile names the archive from SWX.SelectedVersion.
            SWX.SelectedVersion = version;
            SWDownloader.DownloadAsync(downloadUrl, DownloadFolder, version);
        }

        /// <summary>
        /// Gets the download url for version.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <returns>URL to download the version from</returns>
        /// <remarks>Does not ensure that the version is available for download.</remarks>
        public static string GetDownloadURLForVersion(string version)
        {
            // Returns null when offline, for a null version, after a three-second timeout, on any
            // error, or unless the reply holds exactly one url tag.
            if (!VeltaRioFrm.ValidInternetConnection)
            {
                return null;
            }

            if (version != null)
            {
                var id = Guid.NewGuid().ToString();
                var postData = new Dictionary<string, string>
                {
                {"downloadurlforversion", version },
                {"id", id }
                };
                
                var doc = new XmlDocument();
                try
                {
                    // On timeout null is returned while the post task may keep running.
                    if (!Task.Run(async () => await HandlerPOST.RunPostSW(postData).ConfigureAwait(false)).Wait(3000))
                    {
                        return null;
                    }

                    // HandlerXML.XML is a composite format string. The request id fills its
                    // placeholder to give the location of this request's reply.
                    var path = string.Format(CultureInfo.InvariantCulture, HandlerXML.XML, id);
                    doc.Load(path);
                }
                catch (Exception e)
                {
                    Log.SWError(e);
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
            // Deferred like any iterator: nothing, including the post, runs until the result is
            // enumerated.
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
                {"id", id },
            };

            // The bool from Wait is not used, so the reply is loaded after at most three seconds.
            Task.Run(async () => await HandlerPOST.RunPostSW(postData).ConfigureAwait(false)).Wait(3000);

            var doc = new XmlDocument();
            var path = string.Format(CultureInfo.InvariantCulture, HandlerXML.XML, id);
            doc.Load(path);
            var nodeListDE = doc.GetElementsByTagName(DEChangelogTextTag);
            var nodeListEN = doc.GetElementsByTagName(ENChangelogTextTag);

            // Texts are paired by position, so a count mismatch yields nothing.
            if (nodeListDE.Count != nodeListEN.Count)
            {
                yield break;
            }

            for (var i = 0; i < nodeListDE.Count; i++)
            {
                // Only "\n\r" is converted to the platform newline.
                texturDE = nodeListDE.Item(i).InnerText.Replace("\n\r", Environment.NewLine);
                texturEN = nodeListEN.Item(i).InnerText.Replace("\n\r", Environment.NewLine);

                yield return new ChangelogTuple(version, texturDE, texturEN);
            }
        }

        /// <summary>
        /// Requests all available version and ther min & max switch resting app version.
        /// </summary>
        /// <param name="showBetas">Whether to request or ignore beta versions.</param>
        public static IEnumerable<Tuple<string, int, int>> GetAllAvailableVersions(bool showBetas)
        {
            // Each tuple is (version, min switch version, max switch version). VersionRequestError
            // is true after a null return because of being offline, a post failure, or a failed
            // fetch. It is false once the post and fetch succeed.
            if (!VeltaRioFrm.ValidInternetConnection)
            {
                VersionRequestError = true;
                return null;
            }

            var id = Guid.NewGuid().ToString();

            // Resolves the location only while Continent or Country is still empty.
            UpdateCountryAndRegion();

            // Load the available versions from the server.
            var postData = new Dictionary<string, string>
            {
                {"getallversions", "" },
                {"forregion", Continent },
                {"forcountry", Country },
                {"showbetas", showBetas.ToString().ToLower(CultureInfo.InvariantCulture)},
                {"id", id },
            };

            try
            {
                // The error flag is cleared even when Wait times out, because only an exception
                // counts as a failure.
                Task.Run(async () => await HandlerPOST.RunPostSW(postData).ConfigureAwait(false)).Wait(3000);
                VersionRequestError = false;
            }
            catch (Exception e)
            {
                Log.SWError(e);
                VersionRequestError = true;
                return null;
            }
            
            var filePath = string.Format(CultureInfo.InvariantCulture, HandlerXML.XML, id);

            string content = null;

            try
            {
                // WebClient.DownloadString reads the reply at the formatted location into a string
                // for XDocument.Parse.
                content = new WebClient().DownloadString(filePath);
            }
            catch (Exception e)
            {
                Log.SWError(e);
                VersionRequestError = true;
                return null;
            }

            var doc = XDocument.Parse(content);
            VersionRequestError = false;

            // Descendants is lazy, and each of the three sequences walks the whole document when
            // enumerated.
            var versionXmlList = doc.Descendants(VersionNumberTag);
            var minSWVersionList = doc.Descendants(MinSWVersionTag);
            var maxSWVersionList = doc.Descendants(MaxSWVersionTag);

            // filter out only the version values and return.
            return GetAllAvailableVersions(versionXmlList, minSWVersionList, maxSWVersionList);
        }

        /// <summary>
        /// Retrieves all available Versions for provided nodeList.
        /// </summary>
        /// <param name="nodeList">List of nodes.</param>
        /// <param name="minSW">Min switch firmware versions.</param>
        /// <param name="maxSW">Max switch firmware versions.</param>
        private static IEnumerable<Tuple<string, int, int>> GetAllAvailableVersions(IEnumerable<XElement> nodeList, IEnumerable<XElement> minSW, IEnumerable<XElement> maxSW)
        {
            // The tags are matched by index: the i-th version goes with the i-th min and max.
            // Count and ElementAt walk the sequence from the start each time, so the work grows
            // with the square of the number of versions.
            for (var i = 0; i < nodeList.Count(); i++)
            {
                // Runs only during enumeration. int.Parse throws FormatException for non-integer
                // text, and ElementAt throws ArgumentOutOfRangeException when there are fewer min
                // or max tags than versions.
                yield return new Tuple<string, int, int>(nodeList.ElementAt(i).Value, int.Parse(minSW.ElementAt(i).Value), int.Parse(maxSW.ElementAt(i).Value));
            }
        }

        /// <summary>
        /// Sends stats to the server.
        /// </summary>
        /// <param name="version">The version number of the provided installer/updater.</param>
        public static void UpdateStats(string version)
        {
            // Country loses its "%-" and "-%" wrapper: "%-Germany-%" gives Substring(2, 7) =
            // "Germany". Strings under 4 characters, such as "", are sent unchanged.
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

            Task.Run(async () => await HandlerPOST.RunPostSW(postData).ConfigureAwait(false)).Wait(3000);
        }

        /// <summary>
        /// Updates the Country as well as the Continent this user connects from.
        /// </summary>
        private static void UpdateCountryAndRegion()
        {
            // Once both values are set, later calls skip the lookup. The fallback below also sets
            // both, so the failure message appears at most once unless no IP was found.
            if (!VeltaRioFrm.ValidInternetConnection || (!string.IsNullOrEmpty(Continent) && !string.IsNullOrEmpty(Country)))
            {
                return;
            }

            IP = Localization.GetIPAddress();

            if (string.IsNullOrEmpty(IP))
            {
                return;
            }

            var continent = Localization.GetContinentForIP(IP);
            var country = Localization.GetCountryForIP(IP);

            if (continent.Equals("failed") || country.Equals("failed"))
            {
                // No once-flag is needed here, because the fallback values make every later call
                // return at the top.
                MessageBox.Show(LangStuff.GetText(294), "INFO", MessageBoxButtons.OK, MessageBoxIcon.Information);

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
            // Picks random names until one is not an existing directory, then creates it.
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
                var version = SWX.SelectedVersion;
                var fullPath = DownloadFolder;
                // Version "1.2.3" gives "ssp_sw_1_2_3.zip".
                var zipName = "ssp_sw_" + version.Replace('.', '_') + ".zip";
                var zipPath = Path.GetFullPath(targetPath + "\\" + zipName);

                // ZipFile.CreateFromDirectory throws IOException if the archive exists, so the old
                // file is deleted only after the user says Yes.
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
                    ZipFile.CreateFromDirectory(fullPath, zipPath);
                }
                catch (Exception e)
                {
                    Log.SWError(e);
                    MessageBox.Show("Error: \n\r" + e.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Cursor.Current = Cursors.Default;
                    return;
                }

                System.Diagnostics.Process.Start("explorer.exe", targetPath);

                Cursor.Current = Cursors.Default;
            }
            else
            {
                // Shown when DownloadFolder was never set by DownloadVersion.
                MessageBox.Show(LangStuff.GetText(85));
            }
        }

        #endregion
    }
}
