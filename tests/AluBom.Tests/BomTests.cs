/*
 * Exercises position numbering and BOM export on a FakeFrame holding a 0.5 m beam, two instances
 * of one Bracket model, a Foot and an unrelated Plate. AluPosNumbers and AluPosNoTreeFactory group
 * components through SwAluAssemblyEqDetection and the mocked beam database. FakeFrame keeps
 * attributes on the shared models, so numbers written by one instance are read by the next. The
 * tests cover the exported rows, the tree in both modes, conflict marking, and numbering from
 * offsets by Reset or by Update.
 */
using System;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using Xunit;
using Zenledex.Alu;
using Zenledex.AluBom;
using Zenledex.PosNo;
using Zenledex.Types.Equivalence.Sw;

namespace AluBom.Tests
{
    public class BomTests
    {
        /// <summary>One beam, two brackets of one model, a foot, and a component that is neither.</summary>
        private static FakeFrame Frame()
        {
            var frame = new FakeFrame();
            frame.Beam("Beam1", new AluBeamId("Alu", "8", "40", "40x40"), 0.5);
            frame.ConnectionPart("Bracket");
            frame.ConnectionPart("Bracket");
            frame.ConnectionPart("Foot");
            frame.Other("Plate");
            return frame;
        }

        private static AluPosNumbers PosNumbers(FakeFrame frame) => new AluPosNumbers(frame.Assembly.Object, new SwAluAssemblyEqDetection(), frame.BeamDb.Object);

        /// <summary>
        /// A leaf shows as its text, and any other node as text(children). For example, a number
        /// node with two brackets shows as "2(Bracket-1,Bracket-2)".
        /// </summary>
        private static string Show(PosNoTreeNode node) =>
            node.Children.Count == 0 ? node.Text : $"{node.Text}({string.Join(",", node.Children.Select(Show))})";

        [Fact]
        public void ExportWritesNumberedBeamsAndPartsWithQuantitiesAndLengths()
        {
            string output = Path.Combine(Path.GetTempPath(), "alubom-" + Guid.NewGuid().ToString("N") + ".xlsx");
            try
            {
                // Exports with the BomTemplate.xml template and a null second argument to a temp
                // file, which the finally block deletes.
                new AluAssemblyBom(PosNumbers(Frame())).Export("BomTemplate.xml", null, output);

                IXLWorksheet sheet = new XLWorkbook(output).Worksheet("BoM");
                // Each sheet row becomes cells A to E joined by "|", from row 1 to the last used
                // row.
                var rows = Enumerable.Range(1, sheet.LastRowUsed().RowNumber())
                    .Select(r => string.Join("|", "ABCDE".Select(c => sheet.Cell(r, c.ToString()).GetString())));
                // The beam length 500 comes from the 0.5 bounds. SumWeight is quantity times the
                // fake mass times 1000: the beam 1.5 gives 1500, two brackets of 0.25 give 500,
                // the foot gives 250. The Plate gets no row.
                Assert.Equal(new[]
                {
                    "Pos|Type|Length|Qty|SumWeight", "||||", "0|||1|", "||||",
                    "1|Alu 8 40 40x40|500|1|1500", "2|Bracket||2|500", "3|Foot||1|250",
                }, rows);
            }
            finally
            {
                File.Delete(output);
            }
        }

        [Theory]
        [InlineData(0, "1(Beam1) 2(Bracket-1,Bracket-2) 3(Foot-3)")]
        [InlineData(1, "Beams(1(Beam1)) Parts(2(Bracket-1,Bracket-2),3(Foot-3))")]
        public void TreeShowsNumbersWithTheirComponentsInEitherMode(int cycles, string expected)
        {
            var frame = Frame();
            var factory = new AluPosNoTreeFactory(frame.Cad.Object, new SwAluAssemblyEqDetection(), frame.BeamDb.Object, Path.GetTempPath(), new Settings());
            // One CycleMode call switches from the flat list to Beams and Parts groups, as the
            // second case expects.
            for (int i = 0; i < cycles; i++)
                factory.CycleMode();

            Assert.Equal(expected, string.Join(" ", factory.GetTree().GetNodes(false).Select(Show)));
        }

        [Fact]
        public void UpdateKeepsNumbersAndMarksOneNumberOnTwoClassesAsConflict()
        {
            var frame = Frame();
            // Both brackets write to the same model, and the foot to another, so number 7 ends up
            // on two different part classes.
            foreach (var component in frame.Assembly.Object.GetComponents(true).Where(c => c.GetName().StartsWith("Bracket") || c.GetName().StartsWith("Foot")))
                new AluPartPosNumber(component).SetPosNumber(7);
            // With ConflictsOnly set, only the clashing number appears in the tree.
            var factory = new AluPosNoTreeFactory(frame.Cad.Object, new SwAluAssemblyEqDetection(), frame.BeamDb.Object, "icons", new Settings()) { ConflictsOnly = true };

            var node = Assert.Single(factory.GetTree().GetNodes(false));

            Assert.Equal("7(Bracket-1,Bracket-2,Foot-3)", Show(node));
            Assert.Equal(Path.Combine("icons", "light_yellow.png"), node.IconPath);
            Assert.All(node.Children, child => Assert.Equal(Path.Combine("icons", "light_red.png"), child.IconPath));
            var posNumbers = PosNumbers(frame);
            // The conflicting part numbers do not affect the beam, which is numbered 1.
            posNumbers.Update();
            Assert.Equal(new uint[] { 1 }, posNumbers.Beams.Keys);
        }

        [Fact]
        public void ResetRenumbersFromTheOffsetsAndUpdateKeepsThoseNumbers()
        {
            var frame = Frame();
            var posNumbers = PosNumbers(frame);
            posNumbers.BeamPosNoOffset = 100;
            posNumbers.PartPosNoOffset = 200;

            // Reset writes numbers starting at the offsets. A fresh instance reading the model and
            // then calling Update keeps them: beam 100, the brackets 200 and the foot 201.
            posNumbers.Reset();
            posNumbers = PosNumbers(frame);
            posNumbers.Update();

            Assert.Equal(new uint[] { 100 }, posNumbers.Beams.Keys);
            Assert.Equal(new uint[] { 200, 201 }, posNumbers.Parts.Keys);
            // Part 200 holds the two brackets and part 201 the foot.
            Assert.Equal(new[] { 2, 1 }, posNumbers.Parts.Values.Select(p => p.Count));
            Assert.Empty(posNumbers.Conflicts);
        }

        [Fact]
        public void UpdateNumbersANewModelFromTheOffsetsLikeReset()
        {
            // On a model with no numbers yet, Update numbers from the offsets just as Reset does.
            var posNumbers = PosNumbers(Frame());
            posNumbers.BeamPosNoOffset = 100;
            posNumbers.PartPosNoOffset = 200;

            posNumbers.Update();

            Assert.Equal(new uint[] { 100 }, posNumbers.Beams.Keys);
            Assert.Equal(new uint[] { 200, 201 }, posNumbers.Parts.Keys);
        }
    }
}
