/*
 * Rebuilds the Washers domain from spreadsheets by the same path as the steps parser: clear, scan,
 * parse, then one bulk insert. Each row gives a five-column id, an origin, a direction vector and
 * an optional alternative standard. The screw diameter is normalised first, so equal numbers
 * written in different ways map to the same id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Zenledex.Database.Excel;
using System.Globalization;

namespace Zenledex.Database.StdParts
{
    public class WasherParser
    {
        private readonly StdPartDb database;
        private readonly string rootPath;

        public WasherParser(StdPartDb database, string rootPath)
        {
            this.database = database ?? throw new ArgumentNullException(nameof(database));
            if (rootPath is null) { throw new ArgumentNullException(nameof(rootPath)); }
            if (!Directory.Exists(rootPath)) { throw new ArgumentException("The path does not exist."); }
            this.rootPath = rootPath;
        }

        public void UpdateDatabase()
        {
            // Clearing commits before any file is read, so a parse error later leaves the Washers
            // domain empty; count numbers rows across all files in reading order.
            database.ClearDatabase(StdPartDomain.Washers);

            int count = 0;
            var files = Directory.EnumerateFiles(rootPath, "*.xlsx", SearchOption.AllDirectories);
            var nStyles = NumberStyles.Float;
            var nFormat = CultureInfo.InvariantCulture;
            var partlist = new List<(StdPartData part, int index)>();
            foreach (var file in files)
            {
                var attr = File.GetAttributes(file);
                if ((attr & FileAttributes.Hidden) == FileAttributes.Hidden || (attr & FileAttributes.System) == FileAttributes.System)
                {
                    continue;
                }

                string fileRoot = Path.GetDirectoryName(file);

                var dict = XlHandling.ParseXlFile(file, out var numbers, out var texts);
                // Row 0 holds the headers; inverting it maps each column name to its column, and
                // duplicate names throw.
                var headDict = dict[0].ToDictionary(e => e.Value, e => e.Key);
                dict.Remove(0);

                var keys = dict.Keys.ToList();
                keys.Sort();
                foreach (var key in keys)
                {
                    var row = dict[key];
                    var screwdiameter = row[headDict["screwdiameter"]];
                    // A numeric diameter is rounded to six decimals and printed back in invariant
                    // form, so "6.0" and "6.0000001" both become "6", and "5.30" becomes "5.3".
                    // Text containing a comma, such as "5,3", or text that is not a number is kept
                    // exactly as typed.
                    if (!screwdiameter.Contains(',') && double.TryParse(screwdiameter, nStyles, nFormat, out double screwDiaD))
                    {
                        screwdiameter = Math.Round(screwDiaD, 6, MidpointRounding.AwayFromZero).ToString(nFormat);
                    }

                    var id = new Dictionary<string, string>
                    {
                        ["region"] = row[headDict["region"]],
                        ["standard"] = row[headDict["standard"]],
                        ["screwdiameter"] = screwdiameter,
                        ["surface"] = row[headDict["surface"]],
                        ["material"] = row[headDict["material"]]
                    };

                    // All six columns are required and parsed with the invariant culture; an empty
                    // or comma-decimal cell throws.
                    var dims = new Dictionary<string, double>
                    {
                        ["originx"] = double.Parse(row[headDict["originx"]], nStyles, nFormat),
                        ["originy"] = double.Parse(row[headDict["originy"]], nStyles, nFormat),
                        ["originz"] = double.Parse(row[headDict["originz"]], nStyles, nFormat),
                        ["directionx"] = double.Parse(row[headDict["directionx"]], nStyles, nFormat),
                        ["directiony"] = double.Parse(row[headDict["directiony"]], nStyles, nFormat),
                        ["directionz"] = double.Parse(row[headDict["directionz"]], nStyles, nFormat)
                    };

                    var bins = new Dictionary<string, string>();
                    // The altstandard header must exist, but a row may leave its cell out, in
                    // which case an empty string is stored.
                    bins["altstandard"] = row.TryGetValue(headDict["altstandard"], out var altstandard) ? altstandard : string.Empty;

                    // A relative path is resolved against the spreadsheet's folder, not the
                    // working directory.
                    var pdfpath = row[headDict["file"]];
                    if (!Path.IsPathRooted(pdfpath))
                    {
                        pdfpath = Path.Combine(fileRoot, pdfpath);
                    }
                    var part = new StdPartData(StdPartDomain.Washers, id, pdfpath, bins, dims);
                    partlist.Add((part, count++));
                }
            }

            // Rows from all files go in one transaction, so nothing reaches the cache if any
            // insert fails.
            database.InsertParts(partlist);
        }
    }
}
