/*
 * xUnit tests that exercise the part library on assemblies built through TestHost. Each test makes
 * a fresh active assembly, adds components carrying attribute XML, and checks what the library
 * reads back: a beam's offset position, groups of equal parts, a beam attribute written and
 * reloaded, a connection whose assembly is no longer active, and standard-part name suffixes.
 * Settings such as PartSettings.EqDetectionAccuracy are static, so a value set in one test stays
 * in force for the tests that follow it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Xunit;
using Zenledex.Core.Common.Steel;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Part.Attributes;
using Zenledex.Part.Equivalence;
using Zenledex.Part.NewBeam;
using Zenledex.Part.NewBeam.Dimensions;
using Zenledex.Part.StdParts;
using Zenledex.Types.Beams;

namespace Part.Tests
{
    /// <summary>
    /// Sharing the "host" collection gives these tests the TestHost and BoltFixture instances, and
    /// xUnit runs tests of one collection one at a time, which the static settings and the single
    /// active document rely on.
    /// </summary>
    [Collection("host")]
    public class PartTests
    {
        /// <summary>
        /// A profile catalogue of one size per type: the dimensions given, as 014's IBeamSource hands them out.
        /// </summary>
        private class FakeBeamSource : IBeamSource
        {
            /// <summary>
            /// Every lookup returns this same dictionary, whatever id is asked for.
            /// </summary>
            private readonly Dictionary<string, double> dimensions;

            public FakeBeamSource(Dictionary<string, double> dimensions) => this.dimensions = dimensions;

            public List<string> GetRegions() => new List<string> { "EU" };
            /// <summary>
            /// The listing queries return empty lists, so only GetDimensions carries data into the
            /// code under test.
            /// </summary>
            public List<BeamType> GetTypes(string region) => new List<BeamType>();
            public List<string> GetSeries(string region, BeamType type) => new List<string>();
            public List<string> GetSizes(string region, BeamType type, string series) => new List<string>();
            /// <summary>
            /// The id is ignored, which is why the test can read the expected width back with
            /// GetDimensions(null).
            /// </summary>
            public Dictionary<string, double> GetDimensions(BeamId id) => dimensions;
            public Dictionary<string, string> GetUserProperties(BeamId id) => new Dictionary<string, string>();
            public string GetTemplatePath(string region, BeamType type, string series) => null;
            public List<BeamId> FindDstvMatches(string dstvType, double width, double height, double flangeThickness, double webThickness, double radius) => new List<BeamId>();
        }

        /// <summary>
        /// Only Type and Parallel vary: the unit axes, zero offsets, zero angle and no flip leave
        /// the offset depending only on the Parallel value and the profile's dimensions.
        /// </summary>
        private static XElement BeamXml(string type, string parallel) => new XElement("profile", new XElement("version", "0.3"),
            new XElement("data", new XAttribute("Region", "EU"), new XAttribute("Type", type), new XAttribute("Series", "S"), new XAttribute("Size", "1"),
                new XAttribute("RightDirection", "(1,0,0)"), new XAttribute("TopDirection", "(0,1,0)"), new XAttribute("FrontDirection", "(0,0,1)"),
                new XAttribute("Parallel", parallel), new XAttribute("Angle", "0"), new XAttribute("StartOffset", "(0,0,0)"),
                new XAttribute("EndOffset", "(0,0,0)"), new XAttribute("Flip", "False")));

        /// <summary>
        /// For RUND and RURO both keys are the same, so the dictionary initializer in the test sets
        /// "Durchmesser" to 100 and then overwrites it with 60.
        /// </summary>
        [Theory]
        [InlineData("I", "Breite", "Hoehe")]
        [InlineData("L", "B", "A")]
        [InlineData("U", "Breite", "Hoehe")]
        [InlineData("FL", "Breite", "Dicke")]
        [InlineData("RERO", "Breite", "Hoehe")]
        [InlineData("RUND", "Durchmesser", "Durchmesser")]
        [InlineData("RURO", "Durchmesser", "Durchmesser")]
        [InlineData("T", "Breite", "Hoehe")]
        [InlineData("SHEET", "Width", "Height")]
        [InlineData("CUSTOM", "Breite", "Hoehe")]
        public void BeamIsOffsetByTheWidthAndHeightOfItsProfileFamily(string type, string widthKey, string heightKey)
        {
            // The beam's stored attribute gives its profile and offset; its family decides which dimensions are its width and height.
            var component = TestHost.Add(TestHost.Assembly(), "beam.SLDPRT", ("KlBeam", BeamXml(type, "TopLeft")));
            // Reads the "KlBeam" attribute that was attached when the component was added.
            var attribute = new BeamAttribute(component);
            var source = new FakeBeamSource(new Dictionary<string, double> { [widthKey] = 100, [heightKey] = 60 });

            // The dimension keys that count as width and height come from the profile type in the
            // beam id.
            var dimensions = BeamDimensions.LoadDimensions(attribute.BeamId, source);
            // The beam starts at the origin with the world axes and a length of 1000.
            var placed = MfConstruction.ApplyOffset(new BeamPosition(new CoordinateSystem(Vector.UnitX, Vector.UnitY, Vector.UnitZ, Point.Zero), 1000),
                dimensions, attribute.BeamOffset);

            // Top left of the line: the profile moves half its width to +X and half its height to -Y.
            var width = source.GetDimensions(null)[widthKey];
            Assert.True(CoreMath.EqualsRoughly(new Point(width / 2, -60 / 2.0, 0), placed.Start), placed.Start.ToString());
            // The offset moves the start point but must leave the length unchanged.
            Assert.Equal(1000, placed.Length);
        }

        [Fact]
        public void EqualPartsAreGroupedByCategoryAndPartFile()
        {
            // The stand-in has no geometry: parts count as equal when they are made from the same file.
            Zenledex.Part.PartSettings.EqDetectionAccuracy = EqDetectionAccuracy.SameModelDoc;
            var assembly = TestHost.Assembly();
            // TestHost.Add names components by file and running count, giving HEA100-1, IPE200-2,
            // HEA100-3, plate-4 and plate-5. It also reuses one part document for each repeated
            // path.
            var beam = ("KlBeam", BeamXml("I", "Center"));
            var plate = ("KlPart", new XElement("part"));
            var components = new List<Zenledex.Core.Wrapper.Component>
            {
                TestHost.Add(assembly, "HEA100.SLDPRT", beam), TestHost.Add(assembly, "IPE200.SLDPRT", beam), TestHost.Add(assembly, "HEA100.SLDPRT", beam),
                TestHost.Add(assembly, "plate.SLDPRT", plate), TestHost.Add(assembly, "plate.SLDPRT", plate),
            };

            var detection = new AnnotatedEqDetection(components);

            // Names are sorted within each class and classes by their first name, so the result
            // does not depend on the order in which detection returns them.
            Assert.Equal(new[] { new[] { "HEA100-1", "HEA100-3" }, new[] { "IPE200-2" } },
                detection.GetBeamClasses().Select(c => c.Cast<(Zenledex.Core.Wrapper.Component, Matrix)>().Select(e => e.Item1.Name).OrderBy(n => n).ToArray()).OrderBy(c => c[0]));
            var plates = detection.GetPlateClasses().Single();
            Assert.Equal(new[] { "plate-4", "plate-5" }, plates.Cast<(Zenledex.Core.Wrapper.Component, Matrix)>().Select(e => e.Item1.Name).OrderBy(n => n));
            // The first-added plate is expected as the representative of its class.
            Assert.Equal("plate-4", plates.Representative.Name);
        }

        [Fact]
        public void BeamWithoutLineIsWrittenBack()
        {
            // A beam attribute that names no construction line loads with a null line and can still be saved.
            var component = TestHost.Add(TestHost.Assembly(), "beam.SLDPRT", ("KlBeam", BeamXml("I", "LeftTop")));
            // Writes the attribute back to the component; a second BeamAttribute then reloads the
            // stored XML.
            new Zenledex.Part.Beams.Allarel.BeamAttribute(component, true).WriteXmlTree();

            Assert.Equal(ParallelOffset.LeftTop, new Zenledex.Part.Beams.Allarel.BeamAttribute(component).Offsets.ParallelOffset);
        }

        [Fact]
        public void ConnectionOfAnotherAssemblyLoadsAsCompromised()
        {
            // The connection's assembly is no longer the active document, so its stored references cannot be resolved.
            var owner = SwConverter.Convert<AssemblyDoc>(TestHost.Assembly());
            var attribute = XmlAttribute.CreateAttributeInAssembly(owner, "Plate_1");
            // The Beam reference points to nothing in the new assembly.
            attribute.XmlTree = new XElement("connection", new XElement("type", "Plate"), new XElement("components", new XAttribute("Beam", "01000000")));
            var uid = owner.GetOrCreateUid();
            // Opening another assembly makes it the active document, so the owner of the
            // connection is no longer active.
            TestHost.Assembly();

            Assert.True(new ConnectionAttribute(attribute, uid).Compromised);
        }

        [Fact]
        public void StandardPartCopiesBuiltWithinOneSecondGetDistinctNames() =>
            Assert.NotEqual(StandardPartBuilder.GetNameSuffix(), StandardPartBuilder.GetNameSuffix());
    }
}
