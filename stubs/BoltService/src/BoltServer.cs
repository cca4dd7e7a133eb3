// Stand-in for the outside bolt dialog/calculation service that 030 VelriVan's BoltWrapper reaches over TCP on localhost.
// One command per connection, ending in "\r\n\r\n"; the reply goes back in one write. Data come from the SQLite data file
// named at the start or by SETENVIRONMENT: tables data(id, klid, standard, standard_old), screw(id, dataid, diameter, length,
// material, surface, description), washer(... thickness, description), nut(... height, description) and stdset(screw_klid,
// washer_klid, nut_klid); lengths in mm.
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace BoltService
{
    public class BoltServer
    {
        private const string Ok = ":OK\r\n";
        private static readonly CultureInfo Ic = CultureInfo.InvariantCulture;
        private static readonly string[] EnvironmentElements = { "UNIT", "DBFILE", "ICONDIR", "LANGUAGE", "LANGFILE", "RETURN" };
        private static readonly Dictionary<string, string> Extra = new Dictionary<string, string>
        {
            ["SCREW"] = "length", ["WASHER"] = "thickness", ["NUT"] = "height"
        };

        private readonly TcpListener listener;
        private readonly HashSet<string> clients = new HashSet<string>();
        private string dataFile;

        public BoltServer(int port, string dataFile)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            this.dataFile = dataFile;
        }

        /// <summary>Answers commands until the last registered client has sent EXIT.</summary>
        public void Run()
        {
            listener.Start();
            try
            {
                var running = true;
                while (running)
                {
                    using (var client = listener.AcceptTcpClient())
                    {
                        var stream = client.GetStream();
                        var request = ReadRequest(stream);
                        if (request.Length == 0)
                            continue;
                        var reply = Answer(request, out running);
                        if (reply == null)
                            continue;
                        var bytes = Encoding.UTF8.GetBytes(reply);
                        stream.Write(bytes, 0, bytes.Length);
                    }
                }
            }
            finally
            {
                listener.Stop();
            }
        }

        private static string ReadRequest(NetworkStream stream)
        {
            var bytes = new List<byte>();
            var buffer = new byte[4096];
            int count;
            while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                bytes.AddRange(buffer.Take(count));
                if (Encoding.UTF8.GetString(bytes.ToArray()).EndsWith("\r\n\r\n"))
                    break;
            }
            return Encoding.UTF8.GetString(bytes.ToArray()).TrimEnd('\r', '\n');
        }

        private string Answer(string request, out bool running)
        {
            running = true;
            var space = request.IndexOf(' ');
            var verb = space < 0 ? request : request.Substring(0, space);
            var rest = space < 0 ? string.Empty : request.Substring(space + 1);
            switch (verb)
            {
                case "TESTCODESET":
                case "COMMLANG":
                case "HELLO":
                    return Ok;
                case "SETENVIRONMENT":
                    dataFile = Arguments(rest).Last();
                    return Ok;
                case "REGCLIENT":
                    clients.Add(rest.Trim());
                    return Ok;
                case "EXIT":
                    clients.Remove(rest.Trim());
                    running = clients.Count > 0;
                    return null;
                case "SHOW":
                    return Show(Arguments(rest)[0]);
                case "CALCLEN":
                    return CalcLength(Arguments(rest));
                case "MAKE_SET":
                    return MakeSet(Arguments(rest));
                case "RESTORE":
                    return Restore(rest);
                case "SQLSELECT":
                    return SqlSelect(rest);
                default:
                    return "nil";
            }
        }

        /// <summary>The dialog, confirmed as it was opened: its document goes to the RETURN file.</summary>
        private static string Show(string initPath)
        {
            var init = XElement.Load(initPath);
            var result = new XElement(init);
            result.Elements().Where(e => EnvironmentElements.Contains(e.Name.LocalName)).Remove();
            result.Save(init.Element("RETURN").Value);
            return Ok;
        }

        /// <summary>CALCLEN &lt;mm&gt; "&lt;init&gt;": the init connection with the screw for the new grip length.</summary>
        private string CalcLength(IList<string> args)
        {
            var grip = double.Parse(args[0], Ic);
            var init = XElement.Load(args[1]);
            if (init.Element("CONNECTION") == null)
                return "nil";
            var parts = init.Element("CONNECTION").Elements().Select(o => init.Elements()
                .First(e => e.Element("ID")?.Value == o.Value && (Extra.ContainsKey(e.Name.LocalName) || e.Name.LocalName == "GAP")))
                .Select(e => (int.Parse(e.Element("ID").Value, Ic), e.Name.LocalName, e.Element("LIBID")?.Value)).ToList();
            return Build(parts, grip, init.Element("HOLEDIAKEY")?.Value ?? "D1", init.Element("THREAD")?.Element("NAME")?.Value);
        }

        /// <summary>MAKE_SET &lt;klid&gt; &lt;Dn&gt; &lt;thread&gt; &lt;mm&gt; ...: screw, gap, washer and nut of the screw's standard set.</summary>
        private string MakeSet(IList<string> args)
        {
            var klid = args[0];
            var diameter = double.Parse(args[2].TrimStart('M', 'm'), Ic);
            const string member = "SELECT {0}.id FROM {0} JOIN data ON data.id = {0}.dataid JOIN stdset ON stdset.{0}_klid = data.klid " +
                "WHERE stdset.screw_klid = @klid AND {0}.diameter = @d ORDER BY {0}.id LIMIT 1";
            var screw = Scalar("SELECT screw.id FROM screw JOIN data ON data.id = screw.dataid WHERE data.klid = @klid AND screw.diameter = @d " +
                "ORDER BY screw.length LIMIT 1", ("@klid", klid), ("@d", diameter));
            var washer = Scalar(string.Format(member, "washer"), ("@klid", klid), ("@d", diameter));
            var nut = Scalar(string.Format(member, "nut"), ("@klid", klid), ("@d", diameter));
            if (screw == null || washer == null || nut == null)
                return "nil";
            var parts = new List<(int, string, string)> { (1, "SCREW", screw), (2, "GAP", null), (3, "WASHER", washer), (4, "NUT", nut) };
            return Build(parts, double.Parse(args[3], Ic), args[1], args[2]);
        }

        /// <summary>RESTORE &lt;Dn&gt; &lt;CONNMGR of VAL(ID, TYPE, LIBID)&gt;: the full documents of the listed parts.</summary>
        private string Restore(string rest)
        {
            var space = rest.IndexOf(' ');
            var list = XElement.Parse(rest.Substring(space + 1));
            var parts = list.Elements("VAL").Select(v => (int.Parse(v.Element("ID").Value, Ic), v.Element("TYPE").Value, v.Element("LIBID")?.Value)).ToList();
            var gap = parts.Where(p => p.Item2 == "GAP").Select(p => p.Item3).FirstOrDefault();
            return Build(parts, gap == null ? (double?)null : double.Parse(gap, Ic), rest.Substring(0, space), null);
        }

        /// <summary>SQLSELECT &lt;sql&gt;: one VAL per row, one child per column.</summary>
        private string SqlSelect(string sql)
        {
            var result = List("RESULT", false);
            using (var connection = Open())
            using (var command = new SQLiteCommand(sql, connection))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var row = List("VAL", true);
                    for (var i = 0; i < reader.FieldCount; i++)
                        row.Add(Value(XmlConvert.EncodeLocalName(reader.GetName(i)), "STRING", Convert.ToString(reader.GetValue(i), Ic)));
                    result.Add(row);
                }
            }
            return result.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Writes a connection document of the parts in their order. With a grip length, the gap takes it and the screw becomes
        /// the shortest one of its standard and diameter that reaches through gap, washers and nuts; offsets add up along the order.
        /// </summary>
        private string Build(IList<(int id, string type, string libId)> parts, double? grip, string key, string thread)
        {
            var doc = new XElement("CONNMGR", Value("MODE", "SYMBOL", "CONNECTION"), Value("HOLEDIAKEY", "SYMBOL", key));
            var rows = new Dictionary<int, Dictionary<string, object>>();
            using (var connection = Open())
            {
                foreach (var (id, type, libId) in parts.Where(p => p.type != "GAP"))
                {
                    var row = Row(connection, type, libId);
                    if (row == null)
                        return "nil";
                    rows[id] = row;
                }
                var screwId = parts.Where(p => p.type == "SCREW").Select(p => p.id).FirstOrDefault();
                if (grip != null && rows.ContainsKey(screwId))
                {
                    var need = grip.Value + rows.Where(r => r.Key != screwId).Sum(r => Convert.ToDouble(r.Value["extra"], Ic));
                    var libId = Scalar(connection, "SELECT id FROM screw WHERE dataid = (SELECT dataid FROM screw WHERE id = @id) AND diameter = @d " +
                        "AND length >= @need ORDER BY length LIMIT 1", ("@id", rows[screwId]["id"]), ("@d", rows[screwId]["diameter"]), ("@need", need));
                    if (libId == null)
                        return "nil";
                    rows[screwId] = Row(connection, "SCREW", libId);
                }
            }
            var first = rows.Values.FirstOrDefault();
            if (first != null)
                doc.Add(List("THREAD", true, Value("NAME", "STRING", thread ?? "M" + Convert.ToString(first["diameter"], Ic)),
                    Number("DIAMETER", first["diameter"])));
            var order = List("CONNECTION", false);
            var offsets = List("OFFSETS", false);
            var offset = 0d;
            foreach (var (id, type, libId) in parts)
            {
                double size;
                if (type == "GAP")
                {
                    size = grip ?? double.Parse(libId ?? "0", Ic);
                    doc.Add(List("GAP", true, Value("ID", "INTEGER", id.ToString(Ic)), Number("LENGTH", size)));
                }
                else
                {
                    var row = rows[id];
                    size = type == "SCREW" ? 0 : Convert.ToDouble(row["extra"], Ic);
                    var element = List(type, true, Value("ID", "INTEGER", id.ToString(Ic)), Value("NORM", "SYMBOL", row["klid"]),
                        Value("STANDARD", "STRING", row["standard"]), Number("DIAMETER", row["diameter"]), Value("MATERIAL", "STRING", row["material"]),
                        Value("SURFACE", "STRING", row["surface"]), Value("LIBID", "STRING", row["id"]),
                        Value("DESCRIPTION", "STRING", row["description"]));
                    if (type == "SCREW")
                        element.Add(Number("LENGTH", row["extra"]));
                    else if (type == "WASHER")
                        element.Add(Number("THICKNESS", row["extra"]));
                    else
                        element.Add(List("DATA", true, List("GEO", true, Number("OM", row["extra"]))));
                    doc.Add(element);
                }
                order.Add(Value("OBJID", "INTEGER", id.ToString(Ic)));
                offsets.Add(Number("OFF", offset));
                offset += size;
            }
            doc.Add(order, offsets);
            return doc.ToString(SaveOptions.DisableFormatting);
        }

        private static Dictionary<string, object> Row(SQLiteConnection connection, string type, string libId)
        {
            if (!Extra.TryGetValue(type, out var extra))
                return null;
            var table = type.ToLowerInvariant();
            using (var command = new SQLiteCommand($"SELECT {table}.id, {table}.diameter, {table}.material, {table}.surface, {table}.{extra} AS extra, " +
                $"{table}.description, data.klid, data.standard FROM {table} JOIN data ON data.id = {table}.dataid WHERE {table}.id = @id", connection))
            {
                command.Parameters.AddWithValue("@id", libId);
                using (var reader = command.ExecuteReader())
                    return reader.Read() ? Enumerable.Range(0, reader.FieldCount).ToDictionary(reader.GetName, reader.GetValue) : null;
            }
        }

        private string Scalar(string sql, params (string, object)[] parameters)
        {
            using (var connection = Open())
                return Scalar(connection, sql, parameters);
        }

        private static string Scalar(SQLiteConnection connection, string sql, params (string name, object value)[] parameters)
        {
            using (var command = new SQLiteCommand(sql, connection))
            {
                foreach (var (name, value) in parameters)
                    command.Parameters.AddWithValue(name, value);
                var result = command.ExecuteScalar();
                return result == null || result is DBNull ? null : Convert.ToString(result, Ic);
            }
        }

        private SQLiteConnection Open()
        {
            if (!File.Exists(dataFile))
                throw new FileNotFoundException("The bolt data file does not exist.", dataFile);
            var connection = new SQLiteConnection($"Data Source=\"{dataFile}\"; Read Only=True;");
            connection.Open();
            return connection;
        }

        /// <summary>Space-separated arguments; double quotes keep spaces inside one argument.</summary>
        private static List<string> Arguments(string text)
        {
            var result = new List<string>();
            var current = new StringBuilder();
            var quoted = false;
            foreach (var c in text + " ")
            {
                if (c == '"')
                    quoted = !quoted;
                else if (c == ' ' && !quoted)
                {
                    if (current.Length > 0)
                        result.Add(current.ToString());
                    current.Clear();
                }
                else
                    current.Append(c);
            }
            return result;
        }

        private static XElement Value(string name, string type, object value) =>
            new XElement(name, new XAttribute("TYPE", type), Convert.ToString(value, Ic));

        private static XElement Number(string name, object value) => Value(name, "DOUBLE", Convert.ToDouble(value, Ic));

        private static XElement List(string name, bool pList, params object[] content) =>
            new XElement(name, new XAttribute("TYPE", pList ? "PLIST" : "LIST"), content);
    }
}
