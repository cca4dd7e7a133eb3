/*
 * Tests for the core library: plane-face matching against mocked faces, an equivalence class that
 * admits only elements related to its members, the text round trip and value equality of
 * bolted-joint ids, beam type spellings mapped to catalogue names, and a file error log. Each test
 * builds its own objects, so the tests share no state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Moq;
using Xunit;
using Zenledex.Core.Common.Steel;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;
using Zenledex.Core.Params;
using Zenledex.Errors.Logs;
using Zenledex.Types.BoltedJoints;
using Zenledex.Types.Equivalence;

namespace Core.Tests
{
    public class CoreTests
    {
        /// <summary>
        /// Builds a Moq IPlaneFace that returns the given root and normal, and hands it out as a
        /// plain IFace, so the evaluator must recognise the planar kind from the object itself.
        /// </summary>
        private static IFace PlaneFace(Point root, Vector normal)
        {
            var face = new Mock<IPlaneFace>();
            face.Setup(f => f.GetRoot()).Returns(root);
            face.Setup(f => f.GetNormal()).Returns(normal);
            return face.Object;
        }

        [Theory]
        [InlineData(5, -3, 1, 1, true)]   // another point of the same plane
        [InlineData(0, 0, 1, -1, false)]  // same plane, opposite normal
        [InlineData(0, 0, 2, 1, false)]   // parallel plane
        public void PlaneFaceEval_MatchesPlanarFaceOnSamePlaneWithSameNormal(double x, double y, double z, double nz, bool expected)
        {
            // The reference plane is z = 1 with normal +z. In the expected results, (5, -3, 1)
            // with +z matches, while the same plane with -z and the plane z = 2 do not.
            var eval = new PlaneFaceEval(new Point(0, 0, 1), new Vector(0, 0, 1));

            Assert.Equal(expected, eval.Matches(PlaneFace(new Point(x, y, z), new Vector(0, 0, nz))));
            Assert.False(eval.Matches(new Mock<IFace>().Object));
        }

        private class SameRemainder : IEqRelation<int>
        {
            public bool AreElementsEqual(int a, int b) => a % 3 == b % 3;
        }

        [Fact]
        public void EqRelationClass_TryAdd_KeepsOnlyEquivalentElements()
        {
            // Seeded with 1, so a candidate joins only if its remainder mod 3 is 1: 4 % 3 = 1
            // joins, 5 % 3 = 2 is refused, and the elements stay 1, 4 in insertion order.
            var eqClass = new EqRelationClass<int>("mod3", new SameRemainder(), 1);

            Assert.True(eqClass.TryAdd(4));
            Assert.False(eqClass.TryAdd(5));
            Assert.Equal(new[] { 1, 4 }, eqClass.ToArray());
        }

        [Fact]
        public void BoltedJointIds_RoundTripThroughTheirTextAndKeyDictionaries()
        {
            var screw = new ScrewId(Country: "DE", Standard: "ISO 4017", Thread: "M12", LengthMilliMeter: "35", Material: "8.8", Surface: "galv", Head: "hex");
            var nut = new NutId(Country: "DE", Standard: "ISO 4032", Thread: "M12", Material: "8", Surface: "galv");
            var washer = new WasherId(Country: "DE", Standard: "ISO 7089", InnerDiameterMilliMeter: "12", Material: "St", Surface: "galv");
            // The screw id is a dictionary key, so an id parsed back from its own text must be
            // equal to the original and hash the same.
            var screws = new Dictionary<ScrewId, int> { [screw] = 1 };

            Assert.Equal(1, screws[new ScrewId(screw.ToIdString())]);
            Assert.Equal(nut, new NutId(nut.ToIdString()));
            Assert.Equal(washer, new WasherId(washer.ToIdString()));
            Assert.NotEqual(nut, nut with { Surface = "black" });
            // The text of a screw id is expected not to parse as a nut id.
            Assert.Throws<FormatException>(() => new NutId(screw.ToIdString()));
        }

        [Theory]
        [InlineData("FL", "Flat")]
        [InlineData("RERO", "Rero")]
        [InlineData("RURO", "Ruro")]
        [InlineData("RUND", "Rund")]
        [InlineData("SHEET", "Sheet_Metal")]
        [InlineData("CUSTOM", "Custom")]
        public void BeamType_OtherSpellingIsTheSameTypeAndWritesTheCatalogueName(string name, string spelling)
        {
            // The catalogue is queried by the type's text, so it must come back as the stored name.
            var type = (BeamType)Enum.Parse(typeof(BeamType), spelling);

            Assert.Equal(name, new BeamId("DE", type, "S", "1").Type.ToString());
        }

        [Fact]
        public void FileErrorLog_AppendsEachErrorToTheLogFile()
        {
            // A new GUID folder under the temp path keeps runs apart, and its logs subfolder does
            // not exist yet, so the log is expected to create it.
            var folder = new DirectoryInfo(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "logs"));
            var log = new FileErrorLog(folder, "addin");

            log.Handle(new InvalidOperationException("first"));
            log.Handle(new ArgumentException("second"));

            string text = File.ReadAllText(Path.Combine(folder.FullName, "addin.log"));
            Assert.Contains("InvalidOperationException: first", text);
            Assert.Contains("ArgumentException: second", text);
            // Deleting the GUID folder recursively also removes the logs folder and file.
            folder.Parent.Delete(true);
        }
    }
}
