/*
 * Asks the update server for released versions with their region and NX version, then picks the
 * newest matching one with CustomVersionStringComparer. Each request follows the same sequence:
 * post a command with a fresh GUID id through HandlerPOST.RunPostNX, then read and delete the
 * resulting XML through HandlerXML.GetXMLContent(id). The version, Region and nxversions elements
 * are paired by position, so the i-th of each tag forms one record.
 * UpdateNewestVersionForAllRegions builds JSON text by hand from these records and writes it to a
 * file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;

namespace CheckForUpdate
{
    static class NX
    {
        private const string RegionTag = "Region";
        private const string VersionTag = "version";
        private const string NXVersionsTag = "nxversions";

        public static string GetNewestVersionForRegion(string forNX, string forCountry, string forContinent)
        {
            // Country arrives from Program as "%-Name-%". Removing '%' leaves "-name-", so the
            // Contains test below looks for "-name-" inside the region text.
            string country = forCountry.ToLower(CultureInfo.InvariantCulture).Replace("%", "");
            string continent = forContinent.ToLower(CultureInfo.InvariantCulture);

            string id = Guid.NewGuid().ToString();
            var postData = new Dictionary<string, string>()
            {
                {"versionforallregions", ""},
                {"id", id}
            };
            // If the post has not finished within two seconds, an empty string is returned before
            // any XML is fetched.
            if (!Task.Run(async () => await HandlerPOST.RunPostNX(postData).ConfigureAwait(false)).Wait(2000))
                return "";
            var xmldoc = new XmlDocument();
            xmldoc.LoadXml(HandlerXML.GetXMLContent(id));

            XmlNodeList versionlist = xmldoc.GetElementsByTagName(VersionTag);
            XmlNodeList regionlist = xmldoc.GetElementsByTagName(RegionTag);
            XmlNodeList nxversionslist = xmldoc.GetElementsByTagName(NXVersionsTag);

            var regionVersionList = new List<Tuple<string, string, string>>();

            for (int i = 0; i < versionlist.Count; i++)
            {
                // A record qualifies when its region text contains the country marker or equals
                // the continent, and its nxversions value equals forNX, all case-insensitively.
                if (regionlist.Item(i).InnerText.ToLower(CultureInfo.InvariantCulture).Contains(country) ||
                    regionlist.Item(i).InnerText.ToLower(CultureInfo.InvariantCulture).Equals(continent, StringComparison.OrdinalIgnoreCase))
                {
                    if (nxversionslist.Item(i).InnerText.ToLower(CultureInfo.InvariantCulture).Equals(forNX, StringComparison.OrdinalIgnoreCase))
                    {
                        regionVersionList.Add(new Tuple<string, string, string>(versionlist.Item(i).InnerText, regionlist.Item(i).InnerText, nxversionslist.Item(i).InnerText));
                    }
                }
            }

            // Sorted ascending, so the last item is the newest. For example, "1.10" sorts after
            // "1.2" because the comparer's segment loop compares 10 with 2 numerically.
            var sortedColl = regionVersionList.OrderBy(x => x.Item1, new CustomVersionStringComparer(StringComparer.CurrentCulture)).ToList();

            if (sortedColl.Count > 0)
                return sortedColl.Last().Item1;

            return "";
        }

        public static void UpdateNewestVersionForAllRegions(string toFile, XmlNodeList allregions)
        {
            string id = Guid.NewGuid().ToString();
            var postData = new Dictionary<string, string>()
            {
                {"versionforallregions", ""},
                {"id", id}
            };
            // Unlike GetNewestVersionForRegion, the outcome of the two-second wait is not checked;
            // the XML is fetched regardless.
            Task.Run(async () => await HandlerPOST.RunPostNX(postData).ConfigureAwait(false)).Wait(2000);
            var xmldoc = new XmlDocument();
            xmldoc.LoadXml(HandlerXML.GetXMLContent(id));

            XmlNodeList versionlist = xmldoc.GetElementsByTagName(VersionTag);
            XmlNodeList regionlist = xmldoc.GetElementsByTagName(RegionTag);
            XmlNodeList nxversionslist = xmldoc.GetElementsByTagName(NXVersionsTag);

            var regionVersionList = new List<Tuple<string, string, string>>();

            for (int i = 0; i < versionlist.Count; i++)
            {
                regionVersionList.Add(new Tuple<string, string, string>(versionlist.Item(i).InnerText, regionlist.Item(i).InnerText, nxversionslist.Item(i).InnerText));
            }

            // The output maps "NX<version>" to an object of region -> newest version, e.g. {"NX12"
            // : {"Europe" : "1.2.3"}}. For each region and NX version it takes the last match in
            // sorted order.
            var sortedColl = regionVersionList.OrderBy(x => x.Item1, new CustomVersionStringComparer(StringComparer.CurrentCulture)).ToList();
            string jsonResult = "{";
            var nxversions = GetAllNXVersions();
            string[] arrResult = new string[nxversions.Count()];
            for (int i = 0; i < nxversions.Count(); i++)
            {
                arrResult[i] += $"\"NX{nxversions.ElementAt(i)}\" : " + "{";
                for (int j = 0; j < allregions.Count; j++)
                {
                    var latestversionForRegionAndNXVersion = sortedColl.Where(x => x.Item2.Equals(allregions.Item(j).InnerText, StringComparison.OrdinalIgnoreCase) && x.Item3.Equals(nxversions.ElementAt(i), StringComparison.OrdinalIgnoreCase));
                    if (latestversionForRegionAndNXVersion.Any())
                    {
                        // Line breaks are removed from the region key. The Contains check keeps a
                        // region listed twice in allregions from being written twice.
                        var data = $"\"{latestversionForRegionAndNXVersion.Last().Item2.Replace("\r\n", "")}\" : " + $"\"{latestversionForRegionAndNXVersion.Last().Item1}\",";
                        if (!arrResult[i].Contains(data))
                        {
                            arrResult[i] += data;
                        }
                    }
                }

                arrResult[i] += "},";
            }
            jsonResult += string.Concat(arrResult);
            jsonResult += "}";
            // Every object and pair was written with a trailing comma; these replacements drop the
            // comma before a closing brace so the text parses as JSON.
            jsonResult = jsonResult.Replace("},}", "}}");
            jsonResult = jsonResult.Replace("\",}", "\"}");
            using (StreamWriter writetext = new StreamWriter(toFile))
            {
                writetext.Write(jsonResult);
                writetext.Close();
            }
        }

        private static IEnumerable<string> GetAllAvailableVersions(XmlNodeList nodeList)
        {
            for (int i = 0; i < nodeList.Count; i++)
            {
                // Yields InnerText lazily, so the node list is read only when the caller
                // enumerates.
                yield return nodeList.Item(i)?.InnerText;
            }
        }

        public static IEnumerable<string> GetAllNXVersions()
        {
            string id = Guid.NewGuid().ToString();
            var postData = new Dictionary<string, string>()
            {
                {"getallnxversions", ""},
                {"id", id}
            };
            // Returns an empty sequence when the post throws or the XML cannot be fetched or
            // parsed; the result of the two-second wait itself is not checked.
            try
            {
                Task.Run(async () => await HandlerPOST.RunPostNX(postData).ConfigureAwait(false)).Wait(2000);
            }
            catch
            {
                return Enumerable.Empty<string>();
            }
            var xmldoc = new XmlDocument();

            try
            {
                xmldoc.LoadXml(HandlerXML.GetXMLContent(id));
            }
            catch
            {
                return Enumerable.Empty<string>(); 
            }
            var res = xmldoc.GetElementsByTagName(NXVersionsTag);

            return GetAllAvailableVersions(res);
        }
    }
}
