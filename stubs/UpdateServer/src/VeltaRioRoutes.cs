// Stand-in for the update servers behind 013 VeltaRio (uploader.example: swupdater.php, nxupdater.php,
// instupdater.php; autouploader.example: anfragen/{id}.xml): answers from the same release list.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace UpdateServer
{
    public sealed partial class UpdateServer
    {
        public void AddVeltaRioRoutes(List<Release> releases, int port)
        {
            Routes["/swupdater.php"] = (p, f, r) => Answer(f, "solidworks", releases, port);
            Routes["/nxupdater.php"] = (p, f, r) => Answer(f, "nx", releases, port);
            Routes["/instupdater.php"] = (p, f, r) => f["deletexml"] != null
                ? (pending.TryRemove(f["id"] ?? "", out _) ? (200, "") : (404, ""))
                : Answer(f, f["forprogram"] ?? "installer", releases, port);
            Routes["/anfragen/"] = (p, f, r) => pending.TryGetValue(Path.GetFileNameWithoutExtension(p), out var xml) ? (200, xml) : (404, "");
        }

        /// <summary>Prepares the answer to a request as anfragen/{id}.xml; statistics are only acknowledged.</summary>
        private (int, string) Answer(NameValueCollection form, string program, List<Release> releases, int port)
        {
            if (form["updatestats"] != null)
                return (200, "");
            var id = form["id"];
            if (string.IsNullOrEmpty(id))
                return (400, "");
            var mine = releases.Where(x => x.Program.Equals(program, StringComparison.OrdinalIgnoreCase)).ToList();
            XElement answer;
            if (form["getallversions"] != null || form["getallversionsfornx"] != null)
            {
                var region = form["forregion"] ?? "";
                var country = (form["forcountry"] ?? "").Trim('%');
                var nx = (form["fornx"] ?? "").Split('.')[0];
                answer = new XElement("versions", mine
                    .Where(x => form["showbetas"] == "true" || !x.Version.EndsWith("b"))
                    .Where(x => x.Region.Equals(region, StringComparison.OrdinalIgnoreCase) || (country.Length > 2 && x.Region.Contains(country)))
                    .Where(x => nx.Length == 0 || x.From == nx)
                    .Select(x => new XElement("version", new XElement("versionnumber", x.Version),
                        program == "solidworks" ? new object[] { new XElement("minswversion", x.From), new XElement("maxswversion", x.To) } : null)));
            }
            else if (form["downloadurlforversion"] != null)
                answer = new XElement("version", new XElement("versionurl", $"http://127.0.0.1:{port}/downloads/{program}/{form["downloadurlforversion"]}.zip"));
            else if (form["changelogforversion"] != null)
                answer = new XElement("changelog",
                    new XElement("de_text", "Version " + form["changelogforversion"]),
                    new XElement("en_text", "Version " + form["changelogforversion"]));
            else
                return (400, "");
            pending[id] = answer.ToString();
            return (200, "");
        }
    }
}
