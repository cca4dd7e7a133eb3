/*
 * Tests the profile database and the standard part database end to end, on files in a temporary
 * folder. Sheet writes a DimTable through Export. Profile tables are synchronised into a cache
 * with StaticData.SynchronizeCache and queried through SteelBeamSource. Part tests copy a seed SQL
 * script, import screw, nut and washer sheets through their parsers, and query ScrewSource,
 * NutSource and WasherSource. Further tests cover a cache file that is no database, reading xlsx
 * cells directly, and importing the same sheet folder a second time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Zenledex.Core.Common.Steel;
using Zenledex.Database;
using Zenledex.Database.StdParts;
using Zenledex.Types.BoltedJoints;
using Xunit;

namespace Zenledex.Database.Tests
{
    /// <summary>
    /// xUnit creates one instance per test, so each test gets its own root folder. The constructor
    /// creates it and Dispose deletes it recursively.
    /// </summary>
    public sealed class DatabaseTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "db-" + Guid.NewGuid().ToString("N"));

        public DatabaseTests() => Directory.CreateDirectory(root);

        public void Dispose() => Directory.Delete(root, true);

        /// <summary>Writes a table (xlsx with its txt) through DimTable.Export; a row name starting with '~' is a hidden row.</summary>
        private static void Sheet(string dir, string name, string domain, Dictionary<string, string> ids, string[] header, params object[][] rows)
        {
            // Created first, because Export writes into it.
            Directory.CreateDirectory(dir);
            // Columns map a zero-based index to each header name in order. Row keys start at 1,
            // and the dimension dictionaries use the same column indexes.
            var table = new DimTable
            {
                Domain = domain, TableIds = ids, UtcDate = DateTime.UtcNow,
                Columns = header.Select((h, i) => (h, i)).ToDictionary(c => (uint)c.i, c => c.h),
                Rows = new Dictionary<uint, (string, bool)>(), RealDims = new Dictionary<uint, Dictionary<uint, double>>(),
                TextDims = new Dictionary<uint, Dictionary<uint, string>>()
            };
            // Row r of rows becomes table row r + 1; rows[r][0] is its name and the cells after it
            // are its dimensions.
            for (var r = 0u; r < rows.Length; r++)
            {
                var rowName = (string)rows[r][0];
                // Example: "~HEA 140" is stored as ("HEA 140", true), while "HEA 100" is stored as
                // given with false.
                table.Rows[r + 1] = (rowName.TrimStart('~'), rowName.StartsWith("~"));
                table.RealDims[r + 1] = new Dictionary<uint, double>();
                table.TextDims[r + 1] = new Dictionary<uint, string>();
                // Cell c goes to column c - 1, since cell 0 is the row name. For { "HEA 100", 96,
                // 100, 16.7 }, 96 lands in column 0 (h) and 16.7 in column 2 (Masse).
                for (var c = 1; c < rows[r].Length; c++)
                {
                    if (rows[r][c] is string text)
                        table.TextDims[r + 1][(uint)c - 1] = text;
                    else
                        table.RealDims[r + 1][(uint)c - 1] = Convert.ToDouble(rows[r][c]);
                }
            }
            table.Export(dir, name);
        }

        /// <summary>
        /// The ids each profile table carries; the regions, types and series that SteelBeamSource
        /// lists come from them.
        /// </summary>
        private static Dictionary<string, string> Profile(string region, string type, string series) =>
            new Dictionary<string, string> { ["region"] = region, ["type"] = type, ["series"] = series };

        [Fact]
        public void SteelBeamSourceListsAndMeasuresTheProfilesOfSynchronizedTables()
        {
            var tables = Path.Combine(root, "tables");
            Sheet(tables, "HEA", "profiles", Profile("EU", "I", "HEA"), new[] { "h", "b", "Masse" },
                new object[] { "HEA 100", 96, 100, 16.7 }, new object[] { "HEA 120", 114, 120, 19.9 }, new object[] { "~HEA 140", 133, 140, 24.7 });
            Sheet(tables, "UPN", "profiles", Profile("EU", "U", "UPN"), new[] { "h", "Neigung" }, new object[] { "UPN 100", 100, 8 });
            Sheet(tables, "W", "profiles", Profile("US", "I", "W"), new[] { "h" }, new object[] { "W4x13", 105.7 });
            var database = new NewConnection(Path.Combine(root, "cache"));
            // Fills the cache database from the table folder and collects problems in errors,
            // which must stay empty.
            StaticData.SynchronizeCache(tables, database, out var errors);
            var source = new SteelBeamSource(database);

            Assert.Empty(errors);
            Assert.Equal(new[] { "EU", "US" }, source.GetRegions());
            Assert.Equal(new List<BeamType> { BeamType.I, BeamType.U }, source.GetTypes("EU"));
            Assert.Equal(new[] { "HEA" }, source.GetSeries("EU", BeamType.I));
            // The hidden row stays out of the sizes offered.
            Assert.Equal(new[] { "HEA 100", "HEA 120" }, source.GetSizes("EU", BeamType.I, "HEA"));
            // Takes the type as a string, unlike GetSeries and GetSizes, and returns the
            // dimensions by column name.
            var upn = source.GetDimensions("EU", "U", "UPN", "UPN 100");
            // A length of 100 in the sheet reads back as 0.1, divided by 1000.
            Assert.Equal(0.1, upn["h"]);
            // Neigung 8 reads back as Math.Atan(0.08): the value is divided by 100 and then turned
            // into an angle by the arctangent.
            Assert.Equal(Math.Atan(0.08), upn["Neigung"]);
            // Masse 19.9 comes back unchanged, unlike h and Neigung.
            Assert.Equal(19.9, source.GetDimensions("EU", "I", "HEA", "HEA 120")["Masse"]);
        }

        [Fact]
        public void NewConnectionReportsACacheThatIsNoDatabase()
        {
            var cache = Path.Combine(root, "cache");
            Directory.CreateDirectory(cache);
            // A 4096-byte file of 'x' under the cache's file name. The constructor must reject it
            // with a DatabaseException that says so.
            File.WriteAllText(Path.Combine(cache, "cache20181120.db"), new string('x', 4096));

            var error = Assert.Throws<DatabaseException>(() => new NewConnection(cache));
            Assert.Contains("does not contain a database", error.Message);
        }

        /// <summary>
        /// Column names of the screw sheet; the cells from Screw follow this order after the row
        /// name.
        /// </summary>
        private static readonly string[] ScrewHeader =
            { "region", "standard", "thread", "length", "material", "surface", "tip", "originx", "originy", "originz", "directionx", "directiony", "directionz", "altstandard", "file" };

        /// <summary>
        /// Name and file are built from thread and length: M16 and 60 give "M16x60" and
        /// "M16x60.SLDPRT". originz is the length and directionz is -1, read back below as Origin.Z
        /// 60 and Direction.Z -1.
        /// </summary>
        private static object[] Screw(string thread, int length) =>
            new object[] { thread + "x" + length, "EU", "ISO 4017", thread, length, "8.8", "tZn", "none", 0, 0, length, 0, 0, -1, "DIN 933", thread + "x" + length + ".SLDPRT" };

        /// <summary>
        /// Builds a part database on root/cache and root/data, then imports the given screw rows. A
        /// second call reuses the same folders, which the reimport test relies on.
        /// </summary>
        private StdPartDb ImportParts(params object[][] screws)
        {
            var data = Path.Combine(root, "data");
            Directory.CreateDirectory(Path.Combine(data, "database"));
            // Copies the seed SQL script from the test binaries into data/database, overwriting an
            // earlier copy.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "database", "stdparts-20191007.sql"), Path.Combine(data, "database", "stdparts-20191007.sql"), true);
            var database = new StdPartDb(Path.Combine(root, "cache"), data);
            Sheet(Path.Combine(data, "screws"), "screws", "presets", new Dictionary<string, string>(), ScrewHeader, screws);
            // UpdateDatabase imports the sheet that Sheet just wrote in data/screws.
            new ScrewParser(database, Path.Combine(data, "screws")).UpdateDatabase();
            return database;
        }

        [Fact]
        public void StandardPartSourcesAnswerFromTheImportedSheets()
        {
            // Three screws: two M16 lengths and one M12.
            var database = ImportParts(Screw("M16", 50), Screw("M16", 60), Screw("M12", 40));
            var data = Path.Combine(root, "data");
            var origin = new[] { "originx", "originy", "originz", "directionx", "directiony", "directionz", "altstandard", "file" };
            // Nut and washer sheets share the columns from originx to file; the washer is keyed by
            // screw diameter instead of thread.
            Sheet(Path.Combine(data, "nuts"), "nuts", "presets", new Dictionary<string, string>(), new[] { "region", "standard", "thread", "material", "surface" }.Concat(origin).ToArray(),
                new object[] { "n", "EU", "ISO 4032", "M16", "8", "tZn", 0, 0, 0, 0, 0, 1, "DIN 934", "nut.SLDPRT" });
            Sheet(Path.Combine(data, "washers"), "washers", "presets", new Dictionary<string, string>(), new[] { "region", "standard", "screwdiameter", "material", "surface" }.Concat(origin).ToArray(),
                new object[] { "w", "EU", "ISO 7089", 16, "300HV", "tZn", 0, 0, 0, 0, 0, 1, "DIN 125", "washer.SLDPRT" });
            new NutParser(database, Path.Combine(data, "nuts")).UpdateDatabase();
            new WasherParser(database, Path.Combine(data, "washers")).UpdateDatabase();
            var screws = new ScrewSource(database);

            Assert.Equal(new[] { "EU" }, screws.GetRegions());
            // Threads come back in import order, M16 before M12, which is not ascending string
            // order.
            Assert.Equal(new[] { "M16", "M12" }, screws.GetThreads("EU", "ISO 4017"));
            // Lengths come back as strings, only those of the asked thread.
            Assert.Equal(new[] { "50", "60" }, screws.GetLengths("EU", "ISO 4017", "M16"));
            var screwId = new ScrewId("EU", "ISO 4017", "M16", "60", "8.8", "tZn", "none");
            var screw = screws.GetDimensions(screwId);
            Assert.Equal((60d, -1d, "DIN 933"), (screw.Origin.Z, screw.Direction.Z, screw.AltStandard));
            // The template path joins the sheet folder and the file column.
            Assert.Equal(Path.Combine(data, "screws", "M16x60.SLDPRT"), screws.GetTemplatePath(screwId));
            Assert.Equal("DIN 934", new NutSource(database).GetDimensions(new NutId("EU", "ISO 4032", "M16", "8", "tZn")).AltStandard);
            var washers = new WasherSource(database);
            // The washer's screw diameter 16 comes back as the string "16".
            Assert.Equal(new[] { "16" }, washers.GetScrewDiameters("EU", "ISO 7089"));
            Assert.Equal("DIN 125", washers.GetDimensions(new WasherId("EU", "ISO 7089", "16", "300HV", "tZn")).AltStandard);
        }

        [Fact]
        public void StandardPartSourcesFindTheStandardByItsAlternativeName()
        {
            var database = ImportParts(Screw("M16", 50));
            var washers = Path.Combine(root, "data", "washers");
            Sheet(washers, "washers", "presets", new Dictionary<string, string>(), new[] { "region", "standard", "screwdiameter", "material", "surface", "originx", "originy", "originz", "directionx", "directiony", "directionz", "altstandard", "file" },
                new object[] { "w", "EU", "ISO 7089", 16, "300HV", "tZn", 0, 0, 0, 0, 0, 1, "DIN 125", "washer.SLDPRT" });
            new WasherParser(database, washers).UpdateDatabase();

            // Maps each alternative name back to the standard of the imported row, for screws and
            // washers alike.
            Assert.Equal("ISO 4017", new ScrewSource(database).FindStandardByAlternative("DIN 933"));
            Assert.Equal("ISO 7089", new WasherSource(database).FindStandardByAlternative("DIN 125"));
        }

        [Fact]
        public void ParseXlFileReadsFormattedTextAndThreeLetterColumns()
        {
            var file = Path.Combine(root, "sheet.xlsx");
            using (var document = SpreadsheetDocument.Create(file, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
            {
                var workbook = document.AddWorkbookPart();
                var worksheet = workbook.AddNewPart<WorksheetPart>();
                // Shared string 0 is split into two runs, a space-preserved "HEA " and a bold
                // "100". The parser has to join the runs' texts into "HEA 100".
                workbook.AddNewPart<SharedStringTablePart>().SharedStringTable = new SharedStringTable(
                    new SharedStringItem(new Run(new Text("HEA ") { Space = DocumentFormat.OpenXml.SpaceProcessingModeValues.Preserve }), new Run(new RunProperties(new Bold()), new Text("100"))));
                // One row with cells at A, ZZ and AAA. A1 refers to the shared string; the other
                // two hold plain values.
                worksheet.Worksheet = new Worksheet(new SheetData(new Row(
                    new Cell { CellReference = "A1", DataType = CellValues.SharedString, CellValue = new CellValue("0") },
                    new Cell { CellReference = "ZZ1", CellValue = new CellValue("1") },
                    new Cell { CellReference = "AAA1", CellValue = new CellValue("2") }) { RowIndex = 1 }));
                workbook.Workbook = new Workbook(new Sheets(new Sheet { Id = workbook.GetIdOfPart(worksheet), SheetId = 1, Name = "S" }));
            }

            // Index 0 takes the first row; both out values are ignored.
            var row = Excel.XlHandling.ParseXlFile(file, out _, out _)[0];

            // Column letters map to zero-based indexes. ZZ is column 26 + 26 × 26 = 702, so index
            // 701, and AAA follows at index 702.
            Assert.Equal(("HEA 100", "1", "2"), (row[0], row[701], row[702]));
        }

        [Fact]
        public void ReimportReplacesThePartsWithTheirDimensions()
        {
            // The first import writes two M16 lengths; the second, into the same folders, has only
            // 50.
            ImportParts(Screw("M16", 50), Screw("M16", 60));
            var database = ImportParts(Screw("M16", 50));
            var screws = new ScrewSource(database);

            Assert.Equal(new[] { "50" }, screws.GetLengths("EU", "ISO 4017", "M16"));
            // The dropped length is gone with its dimensions: GetDimensions returns null for it.
            Assert.Null(screws.GetDimensions(new ScrewId("EU", "ISO 4017", "M16", "60", "8.8", "tZn", "none")));
        }
    }
}
