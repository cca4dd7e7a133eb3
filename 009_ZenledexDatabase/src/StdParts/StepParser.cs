/*
 * Rebuilds the Steps domain of the parts cache from spreadsheets. UpdateDatabase clears the domain
 * and reads every visible .xlsx file under the root folder. Each data row becomes a StdPartData
 * with four id columns, numeric geometry and two text fields, and the whole batch goes to
 * InsertParts in one transaction at the end. The header row names the columns, so their order in a
 * sheet is free, but every required header must be present.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Zenledex.Database.Excel;

namespace Zenledex.Database.StdParts
{
    public class StepParser
    {
        private readonly StdPartDb database;
        private readonly string rootPath;

        /// <summary>
        /// Both arguments are required, and the folder must exist at construction time.
        /// </summary>
        public StepParser(StdPartDb database, string rootPath)
        {
            this.database = database ?? throw new ArgumentNullException(nameof(database));
            if (rootPath is null) { throw new ArgumentNullException(nameof(rootPath)); }
            if (!Directory.Exists(rootPath)) { throw new ArgumentException("The path does not exist."); }
            this.rootPath = rootPath;
        }

        public void UpdateDatabase()
        {
            // Clearing commits on its own connection before any file is read, so a parse error
            // later leaves the Steps domain empty.
            database.ClearDatabase(StdPartDomain.Steps);

            // Running counter across all files, stored as each part's index so that QueryDomain
            // lists values in the order rows are read here.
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
                // Row 0 is the header, mapping column to name; inverting it gives name to column.
                // Duplicate header names make ToDictionary throw.
                var headDict = dict[0].ToDictionary(e => e.Value, e => e.Key);
                dict.Remove(0);

                var keys = dict.Keys.ToList();
                // Rows are sorted by key so that parts keep sheet order whatever the dictionary's
                // enumeration order is.
                keys.Sort();
                foreach (var key in keys)
                {
                    // Cells are fetched by indexer, so a row missing any required cell throws
                    // KeyNotFoundException.
                    var row = dict[key];

                    var id = new Dictionary<string, string>
                    {
                        ["region"] = row[headDict["region"]],
                        ["standard"] = row[headDict["standard"]],
                        ["series"] = row[headDict["series"]],
                        ["size"] = row[headDict["size"]]
                    };

                    // Every listed column is required and parsed with the invariant culture, so
                    // "12.5" is read as 12.5 and "12,5" throws FormatException.
                    var dims = new Dictionary<string, double>
                    {
                        ["width"] = double.Parse(row[headDict["width"]], nStyles, nFormat),
                        ["depth"] = double.Parse(row[headDict["depth"]], nStyles, nFormat),
                        ["height"] = double.Parse(row[headDict["height"]], nStyles, nFormat),
                        ["risex"] = double.Parse(row[headDict["risex"]], nStyles, nFormat),
                        ["risey"] = double.Parse(row[headDict["risey"]], nStyles, nFormat),
                        ["risez"] = double.Parse(row[headDict["risez"]], nStyles, nFormat),
                        ["sidex"] = double.Parse(row[headDict["sidex"]], nStyles, nFormat),
                        ["sidey"] = double.Parse(row[headDict["sidey"]], nStyles, nFormat),
                        ["sidez"] = double.Parse(row[headDict["sidez"]], nStyles, nFormat),
                        ["goingx"] = double.Parse(row[headDict["goingx"]], nStyles, nFormat),
                        ["goingy"] = double.Parse(row[headDict["goingy"]], nStyles, nFormat),
                        ["goingz"] = double.Parse(row[headDict["goingz"]], nStyles, nFormat),
                        ["originx"] = double.Parse(row[headDict["originx"]], nStyles, nFormat),
                        ["originy"] = double.Parse(row[headDict["originy"]], nStyles, nFormat),
                        ["originz"] = double.Parse(row[headDict["originz"]], nStyles, nFormat),
                        ["screwgrip"] = double.Parse(row[headDict["screwgrip"]], nStyles, nFormat),
                    };
                    // Hole pairs are optional and are read as holegoing1 with holerise1, then
                    // holegoing2 with holerise2 and so on, until a holegoing header is missing. A
                    // holegoingN column without its holeriseN column throws.
                    int idx = 1;
                    string holeGoing = $"holegoing{idx}";
                    string holeRise = $"holerise{idx}";
                    while (headDict.ContainsKey(holeGoing))
                    {
                        dims[holeGoing] = double.Parse(row[headDict[holeGoing]], nStyles, nFormat);
                        dims[holeRise] = double.Parse(row[headDict[holeRise]], nStyles, nFormat);
                        idx++;
                        holeGoing = $"holegoing{idx}";
                        holeRise = $"holerise{idx}";
                    }

                    // These two values become the part's text dimensions.
                    var bins = new Dictionary<string, string>
                    {
                        ["screwthread"] = row[headDict["screwthread"]],
                        ["screw"] = row[headDict["screw"]]
                    };

                    // A relative file entry is resolved against the spreadsheet's own folder, so
                    // "a.pdf" listed in /data/steps/x.xlsx becomes /data/steps/a.pdf.
                    var pdfpath = row[headDict["file"]];
                    if (!Path.IsPathRooted(pdfpath))
                    {
                        pdfpath = Path.Combine(fileRoot, pdfpath);
                    }
                    var part = new StdPartData(StdPartDomain.Steps, id, pdfpath, bins, dims);
                    partlist.Add((part, count++));
                }
            }

            database.InsertParts(partlist);
        }
    }
}
