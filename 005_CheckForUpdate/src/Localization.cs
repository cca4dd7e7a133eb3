/*
 * Resolves the machine's public IP address and looks up its continent and country names in an IP
 * database read with MaxMind.Db. Program sets ReaderDB to an opened file stream, and each method
 * lazily builds the shared Reader from that stream's file name. All three methods return "" while
 * ReaderDB is unset. In the lookups, an empty, unparsable or unmatched address yields "failed".
 */
using MaxMind.Db;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace CheckForUpdate
{
    public static class Localization
    {
        /// <summary>
        /// Must be a FileStream, because only its Name is used to open the Reader; the cast fails
        /// for any other Stream.
        /// </summary>
        public static Stream ReaderDB = null;
        /// <summary>
        /// Lazily created and reused by all three methods.
        /// </summary>
        private static Reader Reader;

        public static string GetIPAddress()
        {
            if (ReaderDB == null)
                return "";

            if (Reader == null)
                Reader = new Reader(((FileStream)ReaderDB).Name); // Reader(Stream) maps anonymous memory, which Mono aborts on

            // The URL comes from the CheckIpUrl app setting, with a built-in default when the
            // setting is absent.
            WebRequest req = WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["CheckIpUrl"] ?? "http://checkip.dyndns.org");             
            string ip = "";             

            try             
            {                 
                ip = new StreamReader(req.GetResponse().GetResponseStream()).ReadToEnd().Trim().Split(':')[1].Substring(1).Split('<')[0];            
            } 
            catch (Exception)             
            {                 
            }

            return ip;
        }

        public static string GetContinentForIP(string ip)
        {
            if (ReaderDB == null)
                return "";

            if (Reader == null)
                Reader = new Reader(((FileStream)ReaderDB).Name);

            // An empty ip, e.g. from a failed GetIPAddress, is reported as "failed" so Program
            // falls back to its default region.
            if (String.IsNullOrEmpty(ip))
                return "failed";
            try
            {
                if (IPAddress.TryParse(ip, out IPAddress ipx))
                {
                    // Walks the record as nested dictionaries, continent -> names -> en, and
                    // returns the English name; a missing key at any level falls through to
                    // "failed".
                    Dictionary<string, object> results = Reader.Find<Dictionary<string, object>>(ipx, null);

                    foreach (KeyValuePair<string, object> topLevelKVP in results)
                    {
                        if (topLevelKVP.Key.Equals("continent", StringComparison.OrdinalIgnoreCase))
                        {
                            foreach (KeyValuePair<string, object> innerKVP in (Dictionary<string, object>)topLevelKVP.Value)
                            {
                                if (innerKVP.Key.Equals("names", StringComparison.OrdinalIgnoreCase))
                                {
                                    foreach (KeyValuePair<string, object> identifierInnerKVP in (Dictionary<string, object>)innerKVP.Value)
                                    {
                                        if (identifierInnerKVP.Key.Equals("en", StringComparison.OrdinalIgnoreCase))
                                        {
                                            return identifierInnerKVP.Value.ToString();
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception)
            {
                // ignored
            }
            return "failed";
        }

        public static string GetCountryForIP(string ip)
        {
            if (ReaderDB == null)
                return "";

            if (Reader == null)
                Reader = new Reader(((FileStream)ReaderDB).Name);

            if (String.IsNullOrEmpty(ip))
                return "failed";
            try
            {
                if (IPAddress.TryParse(ip, out IPAddress ipx))
                {
                    // Same walk as GetContinentForIP, but under the country key.
                    Dictionary<string, object> results = Reader.Find<Dictionary<string, object>>(ipx, null);

                    foreach (KeyValuePair<string, object> topLevelKVP in results)
                    {
                        if (topLevelKVP.Key.Equals("country", StringComparison.OrdinalIgnoreCase))
                        {
                            foreach (KeyValuePair<string, object> innerKVP in (Dictionary<string, object>)topLevelKVP.Value)
                            {
                                if (innerKVP.Key.Equals("names", StringComparison.OrdinalIgnoreCase))
                                {
                                    foreach (KeyValuePair<string, object> identifierInnerKVP in (Dictionary<string, object>)innerKVP.Value)
                                    {
                                        if (identifierInnerKVP.Key.Equals("en", StringComparison.OrdinalIgnoreCase))
                                        {
                                            return identifierInnerKVP.Value.ToString();
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception)
            {
                // ignored
            }
            return "failed";
        }
    }
}
