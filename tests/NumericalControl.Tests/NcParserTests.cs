/*
 * Tests of DStVNcParser. One test writes a tube with the export helper in NcExportTests, parses it
 * back and checks the header, the four contours and the hole. A theory checks that each hole line
 * is read as the expected bore class. Another feeds broken input and checks the line number of the
 * first error. The assembly attribute runs this assembly's tests one after another.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;
using Zenledex.NcParser.DStV;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NumericalControl.Tests
{
    public class NcParserTests
    {
        /// <summary>
        /// Encodes the text as UTF-8 into a memory stream and returns the result of TryParse.
        /// </summary>
        private static bool Parse(string text, out NcDocument document, out System.Collections.Generic.List<Zenledex.NcParser.Error> errors) =>
            new DStVNcParser().TryParse(new MemoryStream(Encoding.UTF8.GetBytes(text)), out document, out errors);

        [Fact]
        public void ReadsBackTheWrittenFile()
        {
            // On failure, the assertion message lists the parser's error descriptions.
            Assert.True(Parse(NcExportTests.Export(NcExportTests.Tube()), out NcDocument document, out var errors), string.Join("; ", errors.Select(e => e.Description)));

            Assert.Equal(("M", 1000.0, 100.0, 60.0, 4.0, 4.0), (document.Header.ProfileType, document.Header.Length, document.Header.Width, document.Header.Height, document.Header.FlangeThickness, document.Header.WebThickness));
            Assert.Equal(new[] { ViewDirection.FlangeTop, ViewDirection.FlangeBottom, ViewDirection.WebInside, ViewDirection.WebOutside }, document.Contours.Select(c => c.ViewDirection).ToArray());
            Assert.All(document.Contours, c => Assert.Equal(ContourType.Notched, c.ContourType));
            // The third entry of the first contour sits at X 1000 and Q 100, the full length and
            // width given in the header.
            Assert.Equal(new[] { 1000.0, 100.0 }, new[] { document.Contours[0].ContourEntries[2].XCoordinate, document.Contours[0].ContourEntries[2].QCoordinate });
            var hole = Assert.IsType<ThroughBore>(Assert.Single(document.BoreHoles));
            Assert.Equal((ViewDirection.FlangeTop, 300.0, 50.0, 13.0), (hole.ViewDirection, hole.XCoordinate, hole.QCoordinate, hole.Diameter));
        }

        [Theory]
        [InlineData("  v 100.00o  50.00  22.00 0.00", typeof(ThroughBore))]
        [InlineData("  v 100.00o  50.00g 22.00 10.00", typeof(ThreadedBore))]
        [InlineData("  o 100.00s  50.00m 22.00 0.00", typeof(BoreMarking))]
        [InlineData("  u 100.00   50.00s 22.00 5.00 0.00 0.00 90.00", typeof(SinkHole))]
        [InlineData("  h 100.00   50.00s 22.00 5.00l 40.00 0.00 0.00", typeof(LongHole))]
        public void TellsTheHoleKindsApart(string line, Type kind)
        {
            // A plate header, then a BO block holding only the given line, then EN.
            Assert.True(Parse(Header() + "BO\n" + line + "\nEN", out NcDocument document, out _));
            Assert.IsType(kind, Assert.Single(document.BoreHoles));
        }

        [Theory]
        [InlineData("XX\n", 1)]
        [InlineData(null, 11, "  L\n")]
        [InlineData("BO\n  x 1 2 3 4\nEN", 28)]
        [InlineData("AK\n  v 0 0 0\n", 29)]
        public void ReportsTheLineOfAnError(string body, int line, string lengthLine = "  500\n")
        {
            string text = body == "XX\n" ? body : Header(lengthLine) + (body ?? "EN");
            Assert.False(Parse(text, out _, out var errors));
            Assert.Equal(line, errors[0].Line);
        }

        /// <summary>An ST block with comment line and 24 header lines of a plate.</summary>
        private static string Header(string lengthLine = "  500\n") =>
            "ST\n**comment\n  A1\n  Z1\n  P1\n  1\n  S235\n  1\n  BL10\n  B\n" + lengthLine + "  200\n  0\n  0\n  10\n  0\n  7.85\n  0.4\n  0\n  0\n  0\n  0\n\n\n\n\n";
    }
}
