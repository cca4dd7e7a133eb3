/*
 * Finds the device's public IP address through a web service and maps addresses to English
 * continent and country names using a MaxMind-format database in a libs folder next to the
 * executable. GetIPAddress produces the string that GetContinentForIP and GetCountryForIP take.
 * Both lookups return "failed" instead of throwing when the address is empty or unparsable, when
 * the walk finds no English name, or when the lookup raises an error. The database reader is a
 * static field opened during type initialization and shared by both lookups.
 */
using MaxMind.Db;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Windows.Forms;
using VeltaRio;

using static VeltaRio.VeltaRio;
namespace VeltaRio {

    [SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings")]
    internal static class Localization {

        /// <summary> Get public IP of used device. </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities")]
        public static string GetIPAddress() {
            // The service address is read through HandlerPOST.Setting under the key CheckIpUrl,
            // with a default passed as the second argument.
            WebRequest myWebRequest = WebRequest.Create(HandlerPOST.Setting("CheckIpUrl", "http://checkip.dyndns.org"));
            string ipAddress = "";
            try {
                WebResponse myWebResponse = myWebRequest.GetResponse();
                StreamReader streamReader = new StreamReader(myWebResponse.GetResponseStream());
                string stripReplace = streamReader.ReadToEnd().Trim();
                string[] stripSeperator = stripReplace.Split(':');
                // Parsing expects a reply shaped like "Current IP Address: a.b.c.d</body>". The
                // text after the first colon loses its leading character and is cut at the first
                // '<'. A reply without a colon throws IndexOutOfRangeException, and the catch
                // turns that into an empty result.
                string stripIpAdress = stripSeperator[1].Substring(1);
                string[] stripForce = stripIpAdress.Split('<');
                ipAddress = stripForce[0];
            } catch (Exception e) {
                // On any failure the empty string is returned, which both lookups reject with
                // "failed".
                Log.Error("No internet connection? Public IP could not be determined.\n" + e.Message + "\n" + e.StackTrace);
            }

            return ipAddress;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string GetContinentForIP(string ip) {
            if (string.IsNullOrEmpty(ip)) {
                Log.Error("No public IP address.");
                return "failed";
            }

            try {
                bool valid = IPAddress.TryParse(ip, out var ipAddress);
                if (valid) {
                    // Find returns the record as nested dictionaries. The loops walk continent,
                    // then names, then en, and return the first English name found.
                    var result = Reader.Find<Dictionary<string, object>>(ipAddress);
                    foreach (var resultItem in result) {
                        if (resultItem.Key.Equals("continent")) {
                            foreach (var valueItem in (Dictionary<string, object>)resultItem.Value) {
                                if (valueItem.Key.Equals("names")) {
                                    foreach (var nameItem in (Dictionary<string, object>)valueItem.Value) {
                                        if (nameItem.Key.Equals("en"))
                                            return nameItem.Value.ToString();
                                    }
                                }
                            }
                        }
                    }
                } else {
                    Log.Error("'" + ip + "' is not a valid public IP address.");
                }
            } catch (Exception e) {
                Log.Error(e);
            }

            return "failed";

        }

        /// <summary>
        /// The path is the executable's folder, meaning everything up to its last backslash,
        /// followed by libs and the file name. If the file cannot be opened, type initialization
        /// fails and no member of the class can be used.
        /// </summary>
        static readonly Reader Reader = new Reader(Path.Combine(Application.ExecutablePath.Substring(0, Application.ExecutablePath.LastIndexOf(@"\", StringComparison.OrdinalIgnoreCase) + 1), @"libs", "dbip-country-lite-2018-10.mmdb"));

        /// <summary> Get country of detected IP. </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static string GetCountryForIP(string ip) {
            if (string.IsNullOrEmpty(ip)) {
                Log.Error("No or invalid IP address.");
                return "failed";
            }

            try {
                bool valid = IPAddress.TryParse(ip, out var ipAddress);
                if (valid) {
                    var result = Reader.Find<Dictionary<string, object>>(ipAddress);

                    foreach (var resultItem in result) {
                        // This is the same walk as in GetContinentForIP, but it starts under the
                        // country key.
                        if (resultItem.Key.Equals("country")) {
                            foreach (var valueItem in (Dictionary<string, object>)resultItem.Value) {
                                if (valueItem.Key.Equals("names")) {
                                    foreach (var nameItem in (Dictionary<string, object>)valueItem.Value) {
                                        if (nameItem.Key.Equals("en")) {
                                            return nameItem.Value.ToString();
                                        }
                                    }
                                }
                            }
                        }
                    }
                } else {
                    Log.Error("'" + ip + "' is invalid public IP address.");
                }
            } catch (Exception e) {
                Log.Error(e);
            }

            return "failed";
        }
    }
}
