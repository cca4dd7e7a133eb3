// Stand-in for the update web server behind 005 CheckForUpdate (updates.example) and the public-IP page
// (checkip.dyndns.org): answers from the release list it is given.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace UpdateServer
{
    /// <summary>One line of the release list: program (solidworks|nx), version (a trailing 'b' marks a beta),
    /// region (a continent, or countries as "-Germany-Austria-"), and the program versions it is for
    /// (solidworks: first and last year; nx: the NX version).</summary>
    public sealed class Release
    {
        public string Program, Version, Region, From, To;

        public static List<Release> Read(IEnumerable<string> lines) => lines
            .Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#"))
            .Select(l => l.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
            .Select(f => new Release { Program = f[0], Version = f[1], Region = f[2], From = f[3], To = f.Length > 4 ? f[4] : f[3] })
            .ToList();
    }

    public sealed partial class UpdateServer
    {
        /// <summary>Answers prepared by a POST, fetched by id as anfragenupdatecheck/{id}.xml until deleted.</summary>
        private readonly ConcurrentDictionary<string, string> pending = new ConcurrentDictionary<string, string>();

        public void AddCheckForUpdateRoutes(List<Release> releases)
        {
            Routes["/204.html"] = (p, f, r) => (204, "");
            Routes["/checkip"] = (p, f, r) => (200, $"<html><head><title>Current IP Check</title></head><body>Current IP Address: {r.RemoteEndPoint.Address}</body></html>");
            Routes["/swupdatecheck.php"] = (p, f, r) => Prepare(f, "solidworks", releases);
            Routes["/nxupdatecheck.php"] = (p, f, r) => Prepare(f, "nx", releases);
            Routes["/anfragenupdatecheck/"] = (p, f, r) => pending.TryGetValue(Path.GetFileNameWithoutExtension(p), out var xml) ? (200, xml) : (404, "");
            Routes["/xmlupdatecheck.php"] = (p, f, r) => f["deletexml"] != null && pending.TryRemove(f["id"] ?? "", out _) ? (200, "") : (404, "");
        }

        private (int, string) Prepare(System.Collections.Specialized.NameValueCollection form, string program, List<Release> releases)
        {
            var id = form["id"];
            var mine = releases.Where(x => x.Program.Equals(program, StringComparison.OrdinalIgnoreCase)).ToList();
            XElement answer;
            if (form["versionforallregions"] != null)
                answer = new XElement("versions", mine
                    .Where(x => form["showbetas"] != null || !x.Version.EndsWith("b"))
                    .Select(x => new XElement("entry", new XElement("version", x.Version), new XElement("Region", x.Region),
                        program == "nx" ? new object[] { new XElement("nxversions", x.From) }
                                        : new object[] { new XElement("swminversion", x.From), new XElement("swmaxversion", x.To) })));
            else if (form["getallnxversions"] != null)
                answer = new XElement("versions", mine.Select(x => x.From).Distinct().Select(v => new XElement("nxversions", v)));
            else if (form["getallregions"] != null)
                answer = new XElement("regions", releases.Select(x => x.Region).Distinct().Select(v => new XElement("Region", v)));
            else
                return (400, "");
            if (string.IsNullOrEmpty(id))
                return (400, "");
            pending[id] = answer.ToString();
            return (200, "");
        }
    }
}
