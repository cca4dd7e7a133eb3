/*
 * Imports a beam archive folder into a beam database and a section database through a mocked CAD.
 * Each test writes catalogue workbooks with ClosedXML, optional .txt override files named after
 * them, and template part files. The CAD opens those part files as mocks exposing named points,
 * axes and an 'Outside' sketch. Import then runs AluArchive.PopulateDb over the folder. The tests
 * check stored names, sizes, properties, slots and sections, the per-file success reports, that
 * every opened model is closed, and that one faulty file is reported while the rest still import.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using Moq;
using Xunit;
using Zenledex.Alu;
using Zenledex.Alu.Sqlite;
using Zenledex.AluArchive;
using Zenledex.Core;
using Zenledex.Core.Enums;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;
using Zenledex.SectionSqlite;

namespace AluBom.Tests
{
    /// <summary>
    /// A beam archive folder: catalogue workbooks, their text overrides and template parts, which
    /// the fake CAD opens as models with the named points, axes and sketches of a template.
    /// </summary>
    public sealed class ArchiveTests : IDisposable
    {
        /// <summary>
        /// These are the seven required columns. The "missing column" case drops the last one,
        /// Height.
        /// </summary>
        private static readonly string[] Columns = { "Manufacturer", "SlotSize", "GridSize", "Name", "File", "Width", "Height" };
        /// <summary>
        /// xUnit builds a new instance for each test and disposes it afterwards, so each test gets
        /// its own archive folder and its own databases under cache.
        /// </summary>
        private readonly DirectoryInfo dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "aluarchive-" + Guid.NewGuid().ToString("N")));
        private readonly Mock<ICadInstance> cad = new Mock<ICadInstance>();
        private readonly BeamDb beamDb;
        private readonly SectionSource sectionDb;

        public ArchiveTests()
        {
            // The SQL scripts for both databases are taken from the binaries folder.
            string scripts = AppDomain.CurrentDomain.BaseDirectory;
            beamDb = new BeamDb(new BeamDatabaseInfo(Directory.CreateDirectory(Path.Combine(dir.FullName, "cache")), new DirectoryInfo(scripts)));
            sectionDb = new SectionSource(Path.Combine(dir.FullName, "cache", "sections.sqlite"), scripts);
            // The File column holds paths without an extension, and the templates are created with
            // this one, so a value like "profiles/p4040" meets the file "profiles/p4040.SLDPRT".
            cad.Setup(c => c.GetModelTypeExtension(ModelType.Part)).Returns(".SLDPRT");
        }

        public void Dispose()
        {
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            try { dir.Delete(true); } catch (IOException) { }
        }

        /// <summary>
        /// Writes the headers to row 1 and each data row below them, all as text, in a sheet named
        /// Beams. The path is relative to the archive folder, and its subfolder is created first.
        /// </summary>
        private void Table(string path, string[] headers, params string[][] rows)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(dir.FullName, path)));
            using var workbook = new XLWorkbook();
            var sheet = workbook.AddWorksheet("Beams");
            // The index r is zero-based, hence r + 1. For example, the headers go to row 1 and the
            // first data row to row 2.
            foreach (var (row, r) in new[] { headers }.Concat(rows).Select((row, r) => (row, r)))
                for (int c = 0; c < row.Length; c++)
                    sheet.Cell(r + 1, c + 1).Value = row[c];
            workbook.SaveAs(Path.Combine(dir.FullName, path));
        }

        /// <summary>A template part with one channel, a free and a blocked slot and a 40 x 40 outline.</summary>
        private void Template(string path, bool slotDirection = true, bool outline = true)
        {
            // The file only has to exist. Its content is never read, because opening is matched to
            // the mocked model by full path.
            var file = new FileInfo(Path.Combine(dir.FullName, path));
            File.WriteAllText(file.FullName, "part");
            var model = new Mock<IModel>();
            // The number at the end of a feature name is the slot index the test expects.
            // SlotPoint1 at (0.02, 0) becomes slot "1", and BlockSlotPoint2 at (-0.02, 0) becomes
            // blocked slot "2".
            model.Setup(m => m.GetFeatures()).Returns(new List<IFeature>
            {
                Point("ChannelPoint1", 0, 0), Point("SlotPoint1", 0.02, 0), Point("BlockSlotPoint2", -0.02, 0),
            });
            // Leaving out SlotDirection1 is the "slot without direction" fault, reported against
            // this template.
            if (slotDirection)
                model.Setup(m => m.GetFeatureByName("SlotDirection1")).Returns(Axis(new Point(0, 0, 0), new Point(1, 0, 0)));
            // This axis is two units long along -x, yet the test expects the stored direction (-1,
            // 0), a unit vector.
            model.Setup(m => m.GetFeatureByName("BlockSlotDirection2")).Returns(Axis(new Point(0, 0, 0), new Point(-2, 0, 0)));
            // Leaving out the Outside sketch is the "template without outline" fault.
            if (outline)
                model.Setup(m => m.GetFeatureByName("Outside")).Returns(Square(0.04));
            // Only this exact path, opened with both flags true, returns the model. Any other call
            // gets Moq's default, null.
            cad.Setup(c => c.OpenModelFile(It.Is<FileInfo>(f => f.FullName == file.FullName), true, true)).Returns(model.Object);
        }

        private static IFeature Point(string name, double x, double y)
        {
            var point = new Mock<IPoint>();
            point.Setup(p => p.GetName()).Returns(name);
            point.Setup(p => p.GetLocalPoint()).Returns(new Point(x, y, 0));
            return point.Object;
        }

        private static IFeature Axis(Point from, Point to)
        {
            var axis = new Mock<IAxis>();
            axis.Setup(a => a.GetLocalPoints()).Returns((from, to));
            return axis.Object;
        }

        /// <summary>
        /// Four sketch lines, each from one corner to the next. The index (i + 1) % 4 closes the
        /// loop: for i = 3 it gives corners[0]. The import stores these as one contour of four
        /// segments.
        /// </summary>
        private static ISketch Square(double size)
        {
            var corners = new[] { new Point(0, 0, 0), new Point(size, 0, 0), new Point(size, size, 0), new Point(0, size, 0) };
            var lines = corners.Select((p, i) =>
            {
                var line = new Mock<ISketchLine>();
                line.Setup(l => l.GetLocalPoints()).Returns((p, corners[(i + 1) % 4]));
                return (ISketchSegment)line.Object;
            }).ToArray();
            var contour = Mock.Of<ISketchContour>(c => c.GetSketchSegments() == lines);
            return Mock.Of<ISketch>(s => s.GetSketchContours() == new[] { contour } && s.Is3D() == false);
        }

        /// <summary>
        /// Each call builds a fresh AluArchive over the same folder and the same databases, so a
        /// second import meets the rows the first one stored.
        /// </summary>
        private AluArchive Import()
        {
            var archive = new AluArchive(dir);
            archive.PopulateDb(beamDb, sectionDb, cad.Object);
            return archive;
        }

        [Fact]
        public void ImportStoresEveryCatalogueBeamWithItsTemplateDataAndSection()
        {
            // The Properties column names the column whose value becomes a property. For 40x80,
            // "colour" reads back as black.
            Table("catalogue.xlsx", Columns.Concat(new[] { "Properties", "Colour" }).ToArray(),
                new[] { "Alu", "8", "40", "40x40", "profiles/p4040", "40", "40", "colour", "silver" },
                new[] { "Alu", "8", "40", "40x80", "profiles/p4080", "40", "80", "colour", "black" });
            // This workbook lies in the subfolder more, and its File value "p4545" is resolved
            // there, matching the template more/p4545.SLDPRT.
            Table("more/extra.xlsx", Columns, new[] { "Other", "10", "45", "45x45", "p4545", "45", "45" });
            using (var extra = new XLWorkbook(Path.Combine(dir.FullName, "more", "extra.xlsx")))
            {
                // A name in two formatted runs is stored as rich text, with no plain text element.
                extra.Worksheet(1).Cell(2, 4).RichText.ClearText().AddText("45x").SetBold().AddText("45");
                extra.Save();
            }
            // The override file shares the workbook's base name. gridsize=50 replaces the 45 in
            // the sheet, so the beam is found under grid 50. properties=finish with
            // finish=anodised adds a property the workbook lacks.
            File.WriteAllLines(Path.Combine(dir.FullName, "more", "extra.txt"), new[] { "gridsize=50", "properties=finish", "finish=anodised" });
            Directory.CreateDirectory(Path.Combine(dir.FullName, "profiles"));
            Template("profiles/p4040.SLDPRT");
            Template("profiles/p4080.SLDPRT");
            Template("more/p4545.SLDPRT");

            AluArchive archive = Import();

            // Every table and template reports success. On failure, the report's message is shown
            // as the assertion text.
            Assert.All(archive.TableFiles.Concat(archive.TemplateFiles), s => Assert.True(s.Success, s.Message));
            Assert.Equal(3, archive.TemplateFiles.Count);
            Assert.Equal(new[] { "40x40", "40x80" }, beamDb.GetNames("Alu", "8", "40"));
            var wide = beamDb.GetTemplateData(new AluBeamId("Alu", "8", "40", "40x80"));
            // Width 40 and height 80 from the sheet are stored divided by 1000, as 0.04 and 0.08.
            Assert.Equal((0.04, 0.08), wide.SectionSize);
            Assert.Equal("black", wide.Properties["colour"]);
            // Each tuple is (index, location x, y, direction x, y, blocked). Slot 1 comes from
            // SlotPoint1 and SlotDirection1, and slot 2 from the BlockSlot features, marked
            // blocked.
            Assert.Equal(new[] { ("1", 0.02, 0.0, 1.0, 0.0, false), ("2", -0.02, 0.0, -1.0, 0.0, true) },
                wide.SlotParams.OrderBy(s => s.Index).Select(s => (s.Index, s.Location.Item1, s.Location.Item2, s.Direction.Item1, s.Direction.Item2, s.Blocked)));
            var other = new AluBeamId("Other", "10", "50", "45x45");
            Assert.Equal("anodised", beamDb.GetTemplateData(other).Properties["finish"]);
            // The section is stored under the beam's uid and holds the single four-line contour
            // from Square.
            var section = sectionDb.GetSection(beamDb.GetUid(other).Value);
            Assert.Equal(4, section.Contours.Single().Segments.Count);
            // Each of the three opened templates is closed exactly once.
            cad.Verify(c => c.CloseModel(It.IsAny<IModel>()), Times.Exactly(3));

            // Imported again, each beam is reported as already stored, and the import goes on to the end.
            Assert.Equal(Enumerable.Repeat("A beam with this id already exists.", 3), Import().TemplateFiles.Select(s => s.Message));
        }

        /// <summary>
        /// Each case spoils bad.xlsx or its template, while good.xlsx with the beam 40x80 must
        /// still be stored.
        /// </summary>
        [Theory]
        [InlineData("missing column", "Missing columns in file;")]
        [InlineData("size with comma", "Section size not in proper format;")]
        [InlineData("override without separator", "File has no colon separator specified;")]
        [InlineData("template without outline", "Sketch 'Outside' must be named;")]
        [InlineData("slot without direction", "Template defines slot without direction feature;")]
        [InlineData("beam in two tables", null)]
        public void AFaultyFileIsReportedAndTheOthersAreStillImported(string fault, string message)
        {
            // In the "beam in two tables" case, bad.xlsx repeats good.xlsx's 40x80 row. In every
            // other case it describes 40x40, with height "40,5" in the comma case.
            string[] row = fault == "beam in two tables"
                ? new[] { "Alu", "8", "40", "40x80", "p4080", "40", "80" }
                : new[] { "Alu", "8", "40", "40x40", "p4040", "40", fault == "size with comma" ? "40,5" : "40" };
            Table("good.xlsx", Columns, new[] { "Alu", "8", "40", "40x80", "p4080", "40", "80" });
            Template("p4080.SLDPRT");
            Template("p4040.SLDPRT", slotDirection: fault != "slot without direction", outline: fault != "template without outline");
            // The "missing column" case keeps six headers and six values, dropping Height.
            Table("bad.xlsx", fault == "missing column" ? Columns.Take(6).ToArray() : Columns, fault == "missing column" ? row.Take(6).ToArray() : row);
            if (fault == "override without separator")
                File.WriteAllText(Path.Combine(dir.FullName, "bad.txt"), "gridsize 50");

            AluArchive archive = Import();

            // Exactly one report, table or template, may fail.
            var failed = Assert.Single(archive.TableFiles.Concat(archive.TemplateFiles).Where(s => !s.Success));
            // Template faults are reported on p4040.SLDPRT, the duplicated beam on p4080.SLDPRT,
            // and the other faults on bad.xlsx.
            Assert.EndsWith(fault.StartsWith("template") || fault.StartsWith("slot") ? "p4040.SLDPRT" : fault.StartsWith("beam") ? "p4080.SLDPRT" : "bad.xlsx", failed.File);
            // The duplicate case passes a null message, so its text is not checked.
            if (message != null)
                Assert.Equal(message, failed.Message);
            Assert.NotNull(beamDb.GetUid(new AluBeamId("Alu", "8", "40", "40x80")));
        }
    }
}
