/*
 * Builds a fake plate and a fake tube, exports them through DStVHandler, and checks the NC text
 * against expected files in Data or against single lines. Every export goes through Export, which
 * first sets the static Settings: template path, decimal places and dimension references. Because
 * those settings are global, each export must set them again or it inherits a previous test's
 * template. Line endings are changed to "\n" before splitting, so comparisons do not depend on how
 * the document writes line breaks.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using Zenledex.Core.Numerics;
using Zenledex.NumericalControl;
using Zenledex.NumericalControl.DSTV;
using Zenledex.NumericalControl.DSTV.BeamHandling;
using Zenledex.NumericalControl.DSTV.Document;
using Zenledex.NumericalControl.DSTV.Document.FormatTemplates;

namespace NumericalControl.Tests
{
    public class NcExportTests
    {
        internal static FakeBeam Plate() => new FakeBeam
        {
            BeamBody = FakeBody.Plate(0.5, 0.2, 0.01, (0.1, 0.05, 0.022), (0.4, 0.15, 0.018)),
            ProfileSize = "BL10*200", TypeAbbreviation = NcBeamType.B,
            Length = 0.5, Width = 0.2, WebThickness = 0.01, WeightPerMeter = 15.7, CoatingArea = 0.42,
            PartData = new PartData { OrderNumber = "A100", DrawingNumber = "Z1", PartNumber = "P1", PositionNumber = "7", Material = "S235JR", Quantity = 2 },
            Signatures = { new FakeSignature { Text = "P1", Position = new Point(0.25, 0.1, 0.01), TextHeight = 10 } },
        };

        internal static FakeBeam Tube() => new FakeBeam
        {
            BeamBody = FakeBody.Tube(1.0, 0.1, 0.06, 0.004, (0.3, 0.05, 0.013)),
            ProfileSize = "RR100*60*4", TypeAbbreviation = NcBeamType.M,
            Length = 1.0, Width = 0.1, Height = 0.06, WebThickness = 0.004, FlangeThickness = 0.004, Radius = 0.004,
            WeightPerMeter = 9.2, CoatingArea = 0.32, PartInfo = new[] { "tube" },
            PartData = new PartData { OrderNumber = "A100", DrawingNumber = "Z2", PartNumber = "P2", PositionNumber = "8", Material = "S355J2H" },
        };

        /// <summary>Writes the NC text of a beam as the export does: standard template, two decimals, no dimension reference.</summary>
        internal static string Export(FakeBeam beam, string templatePath = null)
        {
            // Always assigned, even to null, so a custom template path left by an earlier test
            // does not carry into this export.
            Settings.CustomTemplatePath = templatePath;
            Settings.DecimalPoints = 2;
            // All four view directions are set to None, so no dimension reference enters the
            // expected output.
            Settings.DimensionReferences = new Dictionary<ViewDirection, DimensionReference>
            {
                [ViewDirection.Front] = DimensionReference.None, [ViewDirection.Back] = DimensionReference.None,
                [ViewDirection.Top] = DimensionReference.None, [ViewDirection.Bottom] = DimensionReference.None,
            };
            var handler = new DStVHandler(new MetaData { SenderSystem = "DStV Assistant", SenderCompany = "Zenledex" });
            return handler.CreateDStVNcDocument(beam).ToString();
        }

        [Theory]
        [InlineData("Plate")]
        [InlineData("Tube")]
        public void WritesTheNcFileOfABeam(string name)
        {
            // Any name other than "Plate" selects the tube.
            string text = Export(name == "Plate" ? Plate() : Tube());
            string[] expected = File.ReadAllLines(Path.Combine("Data", name + ".nc"));
            // File.ReadAllLines accepts either line ending; the produced text is normalised so
            // both sides split alike.
            Assert.Equal(expected, text.Replace("\r\n", "\n").Split('\n'));
        }
    
        [Theory]
        [InlineData("IPE100", NcBeamType.I, "  I")]
        [InlineData("RO100*4", NcBeamType.RO, "  RO")]
        public void HeaderCarriesTheDstvCodeOfTheProfile(string size, NcBeamType type, string code)
        {
            // Only size, type and length are set, with the tube's body reused, so the header check
            // rests on these values alone.
            var beam = new UncutBeam { BeamBody = Tube().BeamBody, ProfileSize = size, TypeAbbreviation = type, Length = 1.0 };
            Assert.Equal(new[] { "  " + size, code }, Export(beam).Replace("\r\n", "\n").Split('\n').Skip(13).Take(2));
        }

        /// <summary>A beam as 010's alternate-cut beams give it when the model names no cut planes: no sheet is cut out.</summary>
        private class UncutBeam : FakeBeam, IHasAlternateCutPlanes
        {
            /// <summary>
            /// An empty dictionary, so no view direction has any cut plane.
            /// </summary>
            public Dictionary<ViewDirection, List<Plane>> AlternateCutPlanes { get; } = new Dictionary<ViewDirection, List<Plane>>();
        }

        [Theory]
        [InlineData("Template.xml", "  ORDER-1", "  500.0")]
        [InlineData("BadTemplate.xml", "  A100", "  Z1")]
        public void TakesTheHeaderFromACustomTemplateThatFitsTheSchema(string template, string firstLine, string secondLine)
        {
            string path = Path.Combine("Data", template);
            // Only Template.xml passes the schema check; BadTemplate.xml must fail it.
            Assert.Equal(template == "Template.xml", TemplateParser.VerifyTemplate(path, out _));
            string[] lines = Export(Plate(), path).Replace("\r\n", "\n").Split('\n');
            // When the template fails, rows 7 and 8 fall back to the plate's order number A100 and
            // drawing number Z1.
            Assert.Equal(new[] { firstLine, secondLine }, new[] { lines[7], lines[8] });
        }

        [Fact]
        public void SignatureOfATubeOffTheOriginIsMovedOnlyOnce()
        {
            FakeBeam tube = Tube();
            // Shifts the body 0.2 along x, so it no longer starts at the origin.
            tube.BeamBody.ApplyTransform(Matrix.CreateTranslation(0.2, 0, 0));
            tube.Signatures.Add(new FakeSignature { Text = "P2", Position = new Point(0.5, 0.05, 0.06), TextHeight = 10 });
            // Traced: x 0.5 minus the 0.2 shift gives 0.3, written as 300; y 0.05 gives 50. A
            // second shift would give 100 instead of 300.
            Assert.Contains("  v 300  50 0 10 P2", Export(tube).Replace("\r\n", "\n").Split('\n'));
        }

        [Fact]
        public void VerifyingATemplateThatIsNoWellFormedXmlGivesFalseWithTheReason()
        {
            string path = Path.GetTempFileName();
            // The root element is never closed, so the file is not well-formed XML.
            File.WriteAllText(path, "<NcDocument xmlns=\"urn:DStVA:Formatting\">");
            Assert.False(TemplateParser.VerifyTemplate(path, out string message));
            // A failed verification must also give a reason in the message.
            Assert.NotEmpty(message);
        }
    }
}
