/*
 * Reads the add-in's license server, license port, install folder and beam parsing flag from the
 * local machine registry. Retrieve must run first: it reads the vendor key, picks the newest
 * active version subkey for the given SW year and add-in version, and sets Complete when the
 * server, port and install folder were all found. The getters throw until Retrieve has run and the
 * data is complete.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Win32;
using System.IO;
using System.Security;

namespace Zenledex.AluFrame
{
    internal class RegistryInfo
    {
        private const string LicenseServerKey = "Server";
        private const string LicensePortKey = "Port";
        private const string InstallPathKey = "InstallPath";
        private const string EnableBeamParsingKey = "EnableBeamParsing";
        private const string DevVersionName = "dev";
        private const string ActivatedKey = "Activated";

        private readonly string swVersion;
        private readonly string aluVersion;
        private string licenseServer;
        /// <summary>
        /// Null until a port string parses, which keeps Complete false when the port is missing.
        /// </summary>
        private int? licensePort = default;
        private DirectoryInfo installFolder = default;
        private bool enableBeamParsing = default;

        internal bool Retrieved { get; private set; } = false;

        internal bool Complete { get; private set; }

        internal RegistryInfo(string swYearVersion, string aluVersion)
        {
            this.aluVersion = aluVersion ?? throw new ArgumentNullException(nameof(aluVersion));
            if (swYearVersion is null)
            {
                throw new ArgumentNullException(nameof(swYearVersion));
            }
            // Stored as "SW {year}", which is the subkey name looked up under the vendor key.
            this.swVersion = $"SW {swYearVersion}";
        }

        internal void Retrieve()
        {
            // Set before the registry is read, so after a missing key the getters report
            // incomplete data rather than data not yet retrieved.
            Retrieved = true;
            RegistryKey baseKey = Registry.LocalMachine
                .OpenSubKey("SOFTWARE")
                .OpenSubKey("Zenledex GmbH")
                ?.OpenSubKey("AluFrameSw");

            if (baseKey is null)
            {
                Complete = false;
                return;
            }

            NumberStyles styles = NumberStyles.Integer;
            CultureInfo invariant = CultureInfo.InvariantCulture;

            licenseServer = baseKey.GetValue(LicenseServerKey) as string;

            // The port must be stored as a string value and is parsed with the invariant culture;
            // a numeric registry value is ignored.
            if (baseKey.GetValue(LicensePortKey) is string portString
                && int.TryParse(portString, styles, invariant, out int port))
            {
                licensePort = port;
            }

            // Must be stored as a DWORD, where non-zero means true; a missing value or any other
            // value type gives false.
            if (baseKey.GetValue(EnableBeamParsingKey) is object int32
                && int32 is int enableInt)
            {
                enableBeamParsing = enableInt != 0;
            }
            else
            {
                enableBeamParsing = false;
            }

            // If the SW year subkey is missing, the install folder stays unset, so Complete ends
            // up false.
            RegistryKey swVersionKey = baseKey.OpenSubKey(swVersion);
            if (!(swVersionKey is null))
            {
                // Picks the highest active subkey, comparing numeric dot-separated parts as
                // numbers, so "10" sorts after "9".
                RegistryKey newestVersion = swVersionKey.GetSubKeyNames()
                    .Where(n => n.StartsWith(aluVersion))
                    .OrderByDescending(n => n, Comparer<string>.Create(CompareVersionNames))
                    .Select(n => swVersionKey.OpenSubKey(n))
                    .Where(k => IsVersionActive(k))
                    .FirstOrDefault();

                // Falls back to the "dev" subkey when no subkey matching the add-in version is
                // active.
                if (!(newestVersion is null) && IsVersionActive(newestVersion))
                {
                    ReadSubKey(newestVersion);
                }
                else
                {
                    RegistryKey devKey = swVersionKey.OpenSubKey(DevVersionName);
                    if (!(devKey is null) && IsVersionActive(devKey))
                    {
                        ReadSubKey(devKey);
                    }
                }
            }

            // The beam parsing flag does not count toward completeness.
            Complete = !(licenseServer is null) && licensePort.HasValue
                && !(installFolder is null);
        }

        /// <summary>
        /// Only the install path is read from the version subkey. A path that DirectoryInfo rejects
        /// leaves installFolder null, and the data is then incomplete.
        /// </summary>
        private void ReadSubKey(RegistryKey registryKey)
        {
            if (registryKey.GetValue(InstallPathKey) is string path)
            {
                try
                {
                    installFolder = new DirectoryInfo(path);
                }
                catch (Exception e) when (e is SecurityException ||
                    e is ArgumentException || e is PathTooLongException)
                {
                }
            }
        }

        /// <summary>
        /// Compares dot-separated parts from left to right. If one name's parts are all equal to
        /// the start of the other's, the name with fewer parts sorts first; for example, "2.1"
        /// comes before "2.1.0".
        /// </summary>
        private static int CompareVersionNames(string a, string b)
        {
            string[] x = a.Split('.');
            string[] y = b.Split('.');
            for (int i = 0; i < Math.Min(x.Length, y.Length); i++)
            {
                // Two digits-only parts compare as numbers and anything else compares ordinally.
                // NumberStyles.None rejects signs and whitespace, so "-1" or " 3" fall back to
                // ordinal comparison.
                int c = long.TryParse(x[i], NumberStyles.None, CultureInfo.InvariantCulture, out long p)
                    && long.TryParse(y[i], NumberStyles.None, CultureInfo.InvariantCulture, out long q)
                    ? p.CompareTo(q) : string.CompareOrdinal(x[i], y[i]);
                if (c != 0)
                {
                    return c;
                }
            }
            return x.Length.CompareTo(y.Length);
        }

        private static bool IsVersionActive(RegistryKey addinVersionKey)
        {
            if (addinVersionKey is null)
            {
                throw new ArgumentNullException(nameof(addinVersionKey));
            }
            // Activated must be a non-zero DWORD; a missing value or any other type counts as
            // inactive.
            return addinVersionKey.GetValue(ActivatedKey) is int num && num != 0;
        }

        internal string GetLicenseServer()
        {
            ThrowOnError();
            return licenseServer;
        }

        internal int GetLicensePort()
        {
            ThrowOnError();
            // Complete already requires HasValue, so Value always has a port to return here.
            return licensePort.Value;
        }

        internal DirectoryInfo GetInstallFolder()
        {
            ThrowOnError();
            return installFolder;
        }

        internal bool GetEnableBeamParsing()
        {
            ThrowOnError();
            return enableBeamParsing;
        }

        private void ThrowOnError()
        {
            if (!Retrieved)
            {
                throw new InvalidOperationException("The registry data was not retrieved yet.");
            }
            if (!Complete)
            {
                throw new InvalidOperationException("The registry data is incomplete.");
            }
        }
    }
}
