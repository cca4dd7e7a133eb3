/*
 * Exports BOMs through BoMHandler from a template and fake entity trees, and reads the resulting
 * sheet back with ClosedXML. Each test copies BoMTemplate.xml, edits its Body sections (Filter,
 * Group, Structuring) or its Data columns, saves the copy into a per-test folder, and exports from
 * it. Rows turns each sheet row from row 4 onward into one string, so a whole listing can be
 * compared at once.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using ClosedXML.Excel;
using Xunit;
using Zenledex.BoMLibrary;

namespace BoMLibrary.Tests
{
    public class BoMExportTests : IDisposable
    {
        /// <summary>
        /// Every template element the tests edit lives in this XML namespace.
        /// </summary>
        private static readonly XNamespace Ns = "urn:AllaRel:BoM";
        /// <summary>
        /// Each test instance gets its own folder, created in the constructor and deleted in
        /// Dispose.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "bomtests-" + Guid.NewGuid().ToString("N"));

        public BoMExportTests() => Directory.CreateDirectory(folder);

        public void Dispose() => Directory.Delete(folder, true);

        /// <summary>
        /// Two identical 40x40 beams and three identical brackets, so that grouping has rows to
        /// merge into one quantity.
        /// </summary>
        private static FakeAssembly Frame() => new FakeAssembly("Assembly", 0, "Frame",
            new FakeEntity("Beam", 1, "Beam 40x40", "AlMgSi", "1000", "2.5"),
            new FakeEntity("Beam", 1, "Beam 40x40", "AlMgSi", "1000", "2.5"),
            new FakeEntity("Beam", 2, "Beam 40x80", "AlMgSi", "500", "2.5"),
            new FakeEntity("Part", 10, "Bracket", "Steel", "50", "0.5"),
            new FakeEntity("Part", 10, "Bracket", "Steel", "50", "0.5"),
            new FakeEntity("Part", 10, "Bracket", "Steel", "50", "0.5"),
            new FakeEntity("Screw", 20, "M8x16", "Steel", "16", "0.01"));

        /// <summary>Writes the template beside the tests, changed by <paramref name="edit"/>, exports and opens the sheet.</summary>
        private IXLWorksheet Export(FakeAssembly root, Action<XElement> edit = null)
        {
            // The template is read from the working directory of the test run.
            XDocument template = XDocument.Load("BoMTemplate.xml");
            // The edit gets the single Template element; Single throws if the file holds none or
            // more than one.
            edit?.Invoke(template.Descendants(Ns + "Template").Single());
            string templatePath = Path.Combine(folder, "template.xml"), exportPath = Path.Combine(folder, "bom.xlsx");
            template.Save(templatePath);
            // The export is given the template path, null, the output path and the root entity.
            BoMHandler.ExportBOM(templatePath, null, exportPath, root);
            return new XLWorkbook(exportPath).Worksheet("BoM");
        }

        /// <summary>
        /// Yields rows 4 to the last used row. For example, a last used row of 10 gives 10 - 3 = 7
        /// rows, numbered 4 to 10. Each row becomes its cells in the listed columns, joined with
        /// "|".
        /// </summary>
        private static string[] Rows(IXLWorksheet sheet, string columns) => Enumerable.Range(4, sheet.LastRowUsed().RowNumber() - 3)
            .Select(row => string.Join("|", columns.Select(column => sheet.Cell(row, column.ToString()).GetString()))).ToArray();

        /// <summary>
        /// The Property/Material element appears only when material is given, while Value and
        /// Action appear only when action is given. So Rule("All", material: "") gives a rule on
        /// Material with no action, and Rule("All", "Exclude", "Steel") gives an exclude rule with
        /// the value Steel.
        /// </summary>
        private static XElement Rule(string domain, string action = null, string material = null) => new XElement(Ns + "Rule",
            new XElement(Ns + "Domain", domain),
            material == null ? null : new XElement(Ns + "Property", new XElement(Ns + "Material")),
            action == null ? null : new XElement(Ns + "Value", material ?? ""),
            action == null ? null : new XElement(Ns + "Action", action));

        /// <summary>
        /// Removes the named section if it exists, and adds it back only when rules are passed, so
        /// calling it with no rules leaves the section out.
        /// </summary>
        private static void SetBody(XElement template, string section, params XElement[] rules)
        {
            XElement body = template.Descendants(Ns + "Body").Single();
            body.Element(Ns + section)?.Remove();
            if (rules.Length > 0)
                body.Add(new XElement(Ns + section, rules));
        }

        [Fact]
        public void ExportBOM_WritesGroupedRowsWithQuantitiesAndWeights()
        {
            IXLWorksheet sheet = Export(Frame());

            Assert.Equal("ACME", sheet.Cell("C1").GetString());
            Assert.Equal(new[] { "Pos", "Name", "Length[m]", "Qty", "SumWeight[kg]", "TradeWeight[kg]" },
                sheet.Range("A2:F2").Cells().Select(cell => cell.GetString()));
            // For example, the two 40x40 beams give length 1000 → 1, quantity 2 and total weight 2
            // × 2.5 = 5. The three brackets give length 50 → 0.05, quantity 3 and total weight 3 ×
            // 0.5 = 1.5. The screw is not listed.
            Assert.Equal(new[]
            {
                "0|Frame||1||", "|||||",
                "AlMgSi|||||", "1|Beam 40x40|1|2|5|2.75", "2|Beam 40x80|0.5|1|2.5|2.75", "|||||",
                "10|Bracket|0.05|3|1.5|0.55",
            }, Rows(sheet, "ABCDEF"));
            // Row 6 is the third row listed, which is the "AlMgSi" group header, and it spans
            // columns A to F.
            Assert.True(sheet.Range("A6:F6").IsMerged());
        }

        /// <summary>
        /// Each case gives a description, an edit of the template, and column A of the rows
        /// expected. In every case the root "0" is listed, and the Group section is removed or
        /// replaced.
        /// </summary>
        public static TheoryData<string, Action<XElement>, string[]> RuleCases => new TheoryData<string, Action<XElement>, string[]>
        {
            { "without an include nothing is listed", t => { SetBody(t, "Filter", Rule("Beam", "Exclude")); SetBody(t, "Group"); }, new[] { "0" } },
            { "include by domain", t => { SetBody(t, "Filter", Rule("Beam", "Include")); SetBody(t, "Group"); }, new[] { "0", "", "1", "2" } },
            { "exclude by property", t => { SetBody(t, "Filter", Rule("All", "Include"), Rule("All", "Exclude", "Steel")); SetBody(t, "Group"); }, new[] { "0", "", "1", "2" } },
            { "group every domain by property", t => { SetBody(t, "Filter", Rule("All", "Include")); SetBody(t, "Group", Rule("All", material: "")); },
                new[] { "0", "", "AlMgSi", "1", "2", "", "Steel", "10", "20" } },
        };

        [Theory]
        [MemberData(nameof(RuleCases))]
        public void FilterAndGroupRules_DecideTheListedRows(string rule, Action<XElement> edit, string[] expected)
        {
            // The rule's description is the message shown if the sequences differ.
            Assert.True(expected.SequenceEqual(Rows(Export(Frame(), edit), "A")), rule);
        }

        /// <summary>
        /// The expected rows show the A and B columns (position and quantity) for each way a
        /// subassembly's children are placed in the list.
        /// </summary>
        [Theory]
        [InlineData("Dissolve", new[] { "0|1", "|", "0.1|2", "0.10|1" })]
        [InlineData("SingleEntity", new[] { "0|1", "|", "0.1|1", "0.5|1" })]
        [InlineData("SubList", new[] { "0|1", "|", "0.1|1", "|", "0.5|1", "|", "0.5.1|1", "0.5.10|1" })]
        [InlineData("Group", new[] { "0|1", "|", "Sub A|", "0.1|1", "0.10|1", "|", "0.1|1" })]
        public void StructureRules_PlaceSubAssemblies(string mode, string[] expected)
        {
            // The subassembly has position 5 and holds a beam at 1 and a bracket at 10.
            var root = new FakeAssembly("Assembly", 0, "Frame",
                new FakeEntity("Beam", 1, "Beam 40x40"),
                new FakeAssembly("SubAssembly", 5, "Sub A", new FakeEntity("Beam", 1, "Beam 40x40"), new FakeEntity("Part", 10, "Bracket")));
            IXLWorksheet sheet = Export(root, t =>
            {
                XElement data = t.Descendants(Ns + "Data").Single();
                // Data is cut down to two columns, the hierarchical position number and the
                // quantity, so column A shows paths such as "0.5.1".
                data.ReplaceNodes(new XElement(Ns + "HierarchicalPosNr"), new XElement(Ns + "Quantity"));
                SetBody(t, "Group");
                SetBody(t, "Structuring", new XElement(Ns + "Rule", new XElement(Ns + "Domain", "SubAssembly"), new XElement(Ns + "Mode", mode)));
            });
            Assert.Equal(expected, Rows(sheet, "AB"));
        }

        [Fact]
        public void ExportBOM_RejectsTemplateThatFailsTheSchema()
        {
            // A template without its Options element fails the schema and throws an XmlException.
            Assert.Throws<XmlException>(() => Export(Frame(), t => t.Element(Ns + "Options").Remove()));
            // The check stops the export before any sheet is written.
            Assert.False(File.Exists(Path.Combine(folder, "bom.xlsx")));
        }
    }
}
