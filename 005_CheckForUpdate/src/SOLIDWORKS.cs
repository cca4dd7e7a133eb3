/*
 * Looks up the newest version offered for a given SW number and region. It posts a request tagged
 * with a fresh GUID, waits up to two seconds for the post to finish, then loads the XML text that
 * HandlerXML returns for that same GUID. Each version entry whose region matches and whose
 * swminversion..swmaxversion range covers the SW number is kept. The kept versions are sorted with
 * CustomVersionStringComparer, and the highest is returned, or an empty string when the post times
 * out or nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml;

namespace CheckForUpdate
{
	internal static class SOLIDWORKS
	{
		private const string RegionTag = "Region";
		private const string VersionTag = "version";
		private const string SWMinVersionsTag = "swminversion";
		private const string SWMaxVersionsTag = "swmaxversion";

		public static string GetNewestVersionForRegion(int forSW, string forCountry, string forContinent, bool showBetas)
		{
			var countryName = forCountry.ToLower(CultureInfo.InvariantCulture).Replace("%", "");
			var continentName = forContinent.ToLower(CultureInfo.InvariantCulture);

			// A new GUID on every call is sent as "id" and later used to fetch the XML, tying the
			// lookup to this request.
			var uniqueSessionGuid = Guid.NewGuid();

			Dictionary<string, string> postData;
			if (showBetas)
			{
				postData = new Dictionary<string, string>
				{
					{ "versionforallregions", Constants2.S }, { "showbetas", Constants2.S }, { "id", uniqueSessionGuid.ToString()}
				};
			}
			else
			{
				postData = new Dictionary<string, string>
				{
					{ "versionforallregions", Constants2.S }, { "id", uniqueSessionGuid.ToString()}
				};
			}
			// The POST is given at most two seconds; without its answer by then no version is
			// found.
			if (!Task.Run(async () =>
			{
				await HandlerPOST.RunPostSW(postData).ConfigureAwait(false);
				return;
			}).Wait(2000))
			{
				return "";
			}

			var xDoc = new XmlDocument();
			xDoc.LoadXml(HandlerXML.GetXMLContent(uniqueSessionGuid.ToString()));
			var vNodes = xDoc.GetElementsByTagName(VersionTag);
			var RNodes = xDoc.GetElementsByTagName(RegionTag);
			var sMinNodes = xDoc.GetElementsByTagName(SWMinVersionsTag);
			var sMaxNodes = xDoc.GetElementsByTagName(SWMaxVersionsTag);

			var validList = new List<Tuple<string, string>>();

			// The four node lists are read at the same index, so the i-th region, min and max
			// entries are taken to belong to the i-th version.
			for (int i = 0; i < vNodes.Count; i++)
			{
				//If it's in the country or continent
				if (RNodes.Item(i).InnerText.ToLower(CultureInfo.InvariantCulture).Contains(countryName) ||
					RNodes.Item(i).InnerText.ToLower(CultureInfo.InvariantCulture).Equals(continentName, StringComparison.OrdinalIgnoreCase))
				{
					//The version is between it's minimum and maximum range
					if (forSW >= (int.Parse(sMinNodes.Item(i).InnerText)) && forSW <= (int.Parse(sMaxNodes.Item(i).InnerText)))
					{
						// Reached only for a matching region and an inclusive range hit; with
						// forSW 2022, a range of 2020..2023 passes but 2019..2021 does not.
						validList.Add(new Tuple<string, string>(vNodes.Item(i).InnerText, RNodes.Item(i).InnerText));
					}
				}
			}

			// The sort is ascending, so Last gives the highest version; the region in Item2 is not
			// used in the result.
			var sortedList = validList.OrderBy(x => x.Item1, new CustomVersionStringComparer(StringComparer.CurrentCulture)).ToList();
			if (sortedList.Count > 0)
			{
				return sortedList.Last().Item1;
			}

			return "";
		}
	}
}
