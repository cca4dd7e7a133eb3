// Stand-in for the update servers behind 013 VeltaRio (uploader.example: swupdater.php, nxupdater.php,
// instupdater.php; autouploader.example: anfragen/{id}.xml): answers from the same release list and serves
// the packages it names (downloads/{program}/{version}/{file}) from the folder it is given.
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
        /// <summary>The file a downloaded package is saved as: the name the wizard's downloaders look for
        /// (AllaRel_SW.zip, AllaRel_NX.zip); an installer package is unpacked under any name.</summary>
        private static readonly Dictionary<string, string> PackageFile = new Dictionary<string, string>
            { ["solidworks"] = "AllaRel_SW.zip", ["nx"] = "AllaRel_NX.zip", ["installer"] = "Inst.zip" };

        public void AddVeltaRioRoutes(List<Release> releases, int port, string packages = null)
        {
            Routes["/swupdater.php"] = (p, f, r) => Answer(f, "solidworks", releases, port);
            Routes["/nxupdater.php"] = (p, f, r) => Answer(f, "nx", releases, port);
            // the setup's own installer, whichever product (forprogram: sw|nx) it is fetched for
            Routes["/instupdater.php"] = (p, f, r) => f["deletexml"] != null
                ? (pending.TryRemove(f["id"] ?? "", out _) ? (200, "") : (404, ""))
                : Answer(f, "installer", releases, port);
            Routes["/anfragen/"] = (p, f, r) => pending.TryGetValue(Path.GetFileNameWithoutExtension(p), out var xml) ? (200, xml) : (404, "");
            Routes["/downloads/"] = (p, f, r) => Package(packages == null ? null : Path.Combine(packages, p.Substring("/downloads/".Length)));
        }

        private static (int, object) Package(string file) => File.Exists(file) ? (200, File.ReadAllBytes(file)) : (404, "");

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
                var region = form["forregion"];
                var country = (form["forcountry"] ?? "").Trim('%');
                var nx = (form["fornx"] ?? "").Split('.')[0];
                answer = new XElement("versions", mine
                    .Where(x => form["showbetas"] == "true" || !x.Version.EndsWith("b"))
                    .Where(x => region == null || x.Region.Equals(region, StringComparison.OrdinalIgnoreCase) || (country.Length > 2 && x.Region.Contains(country)))
                    .Where(x => nx.Length == 0 || x.From == nx)
                    .Select(x => new XElement("version", new XElement("versionnumber", x.Version),
                        program == "solidworks" ? new object[] { new XElement("minswversion", x.From), new XElement("maxswversion", x.To) } : null)));
            }
            else if (form["downloadurlforversion"] != null)
                answer = new XElement("version", new XElement("versionurl", $"http://127.0.0.1:{port}/downloads/{program}/{form["downloadurlforversion"]}/{PackageFile[program]}"));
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
