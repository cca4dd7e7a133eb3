/*
 * Tests JointDb. T joints and feet are stored in a SQLite file, found again for the situations
 * they were made for, and deleted. A name clash whose rename is cancelled adds nothing. Which
 * other beams match a foot depends on the BeamIdFilter. Beams builds the beam database and places
 * fake beams through CadFakes. Draft and Answers stand in for the dialogs the joint code consults.
 * ButtCutTests reuses Beams too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Alu;
using Zenledex.Alu.Sqlite;
using Zenledex.Core.Numerics;
using Zenledex.SectionSqlite;
using Xunit;

namespace Alu.Tests
{
    public class JointDbTests
    {
        /// <summary>
        /// A joint as the joint dialogs hand it over: a name, a type and its cuts, no parts.
        /// </summary>
        internal class Draft : IJointDraft
        {
            private readonly string name;
            private readonly JointType type;
            private readonly Dictionary<string, BlindCutData> cuts;
            internal Draft(string name, JointType type, Dictionary<string, BlindCutData> cuts) { this.name = name; this.type = type; this.cuts = cuts; }
            public string Name() => name;
            public JointType Type() => type;
            public Dictionary<string, BlindCutData> BlindCuts() => cuts;
            /// <summary>
            /// Returns a new empty dictionary on every call, so no stored joint has parts.
            /// </summary>
            public Dictionary<string, JointPartDraft> Parts() => new Dictionary<string, JointPartDraft>();
        }

        /// <summary>
        /// Answers a name clash with the given name (null cancels).
        /// </summary>
        internal class Answers : IAddJointCallbacks
        {
            private readonly string newName;
            internal Answers(string newName) { this.newName = newName; }
            /// <summary>
            /// Keeps the initial part name and always reuses an existing part of that name, so no
            /// part question is ever answered with a new name.
            /// </summary>
            public string GetPartName(string initialName, string suggestion = null) => initialName;
            public bool UseExistingPartWithSameName(string name) => true;
            /// <summary>
            /// Gives the same fixed name for every clash. With null, each clash is cancelled.
            /// </summary>
            public string GetNewJointName(string currentName) => newName;
        }

        /// <summary>
        /// The two ids differ only in name, with the same manufacturer, slot and grid.
        /// </summary>
        internal static readonly AluBeamId CrossId = new AluBeamId("Alu", "8", "40", "40x40");
        internal static readonly AluBeamId EndId = new AluBeamId("Alu", "8", "40", "40x80");

        /// <summary>
        /// A beam database with the given beams, and a beam per id placed along Y from (0.5, 0, 0),
        /// ending on a cross beam along X from the origin.
        /// </summary>
        internal static (AluBeam[] Ends, AluBeam Cross) Beams(TempFolder temp, params AluBeamId[] ids)
        {
            var beamDb = BeamDbTests.NewBeamDb(temp);
            // Distinct inserts the cross id only once, even when a caller also passes it among the
            // ids, so the second insert's ConstraintException is not hit.
            foreach (var id in ids.Concat(new[] { CrossId }).Distinct()) beamDb.InsertTemplate(BeamDbTests.Template(id), BeamDbTests.TemplateFile(temp));
            var assembly = CadFakes.Assembly();
            // The cross beam has X = UnitY, Y = UnitZ and Z = UnitX from the origin, with length
            // 1. It therefore runs from (0, 0, 0) to (1, 0, 0), and its 0.04 width lies along Y.
            var cross = CadFakes.Beam(assembly, beamDb, CrossId, new CoordinateSystem(Vector.UnitY, Vector.UnitZ, Vector.UnitX, Point.Zero), 1);
            // Every end beam gets the same placement, from (0.5, 0, 0) to (0.5, 0.5, 0), so its
            // start sits on the cross beam's axis. With several ids, the end beams overlap.
            var ends = ids.Select(id => CadFakes.Beam(assembly, beamDb, id, new CoordinateSystem(Vector.UnitZ, Vector.UnitX, Vector.UnitY, new Point(0.5, 0, 0)), 0.5));
            return (ends.ToArray(), cross);
        }

        /// <summary>
        /// Each name gets its own folder of connection files plus a sibling sections file. With
        /// "local", the joints land in local/aluconnections.sqlite, which StoredTypes reads.
        /// </summary>
        internal static JointDb NewJointDb(TempFolder temp, string name) =>
            new JointDb(new ConnectionDatabaseInfo(System.IO.Directory.CreateDirectory(temp.FilePath(name)), TempFolder.Scripts),
                new SectionSource(temp.FilePath(name + "-sections.sqlite"), TempFolder.Scripts.FullName));

        /// <summary>
        /// One blind cut for "EndBeam-1", using the profile from SectionDbTests. The T joint check
        /// expects this profile's section back with two contours.
        /// </summary>
        internal static Dictionary<string, BlindCutData> Cut() => new Dictionary<string, BlindCutData>
        {
            ["EndBeam-1"] = new BlindCutData(0.01, Point.Zero, Vector.UnitZ, SectionDbTests.Profile()),
        };

        [Fact]
        public void TJointAndFootAreFoundForTheirSituationsAndDeleted()
        {
            using var temp = new TempFolder();
            var (ends, cross) = Beams(temp, EndId);
            var end = ends[0];
            var db = NewJointDb(temp, "local");
            // Single throws unless this layout yields exactly one T intersection and exactly one
            // foot situation at the front end.
            TSituation tSituation = end.TIntersectionsWith(cross).Single().MainSituation();
            FootSituation footSituation = end.FootSituations(BeamEnd.Front).Single();

            Assert.NotNull(db.AddTJoint(new Draft("T1", JointType.TConnection, Cut()), tSituation, new Answers(null)));
            Assert.NotNull(db.AddFoot(new Draft("F1", JointType.Foot, new Dictionary<string, BlindCutData>()), footSituation, new Answers(null)));
            // A taken name is only used after the user gives a new one; cancelling adds nothing.
            Assert.Null(db.AddFoot(new Draft("t1", JointType.Foot, new Dictionary<string, BlindCutData>()), footSituation, new Answers(null)));
            // Only two rows are stored, which proves the cancelled foot wrote nothing. ORDER BY
            // puts "Foot" before "TConnection".
            Assert.Equal(new[] { "Foot", "TConnection" }, StoredTypes(temp.FilePath("local/aluconnections.sqlite")));

            TJointData tJoint = db.MatchingTJoints(tSituation, BeamIdFilter.Name).Single();
            Assert.Equal("T1", tJoint.Name());
            Assert.Equal(2, tJoint.EndBeamBlindCuts["EndBeam-1"].Section.Contours.Count);
            Assert.Equal("F1", db.MatchingFeet(footSituation, BeamIdFilter.Name).Single().Name());
            Assert.Equal(new[] { "F1", "T1" }, db.GetAllJoints().Select(j => j.Name).OrderBy(n => n));

            db.DeleteJointByName("T1");
            db.DeleteJointByName("F1");
            Assert.Empty(db.MatchingTJoints(tSituation, BeamIdFilter.Name));
            // Once both joints are deleted, the T joint lookup and the foot lookup both find
            // nothing, the foot lookup even with the filter None.
            Assert.Empty(db.MatchingFeet(footSituation, BeamIdFilter.None));
        }

        /// <summary>
        /// The type column as other versions of the program read it.
        /// </summary>
        private static IEnumerable<string> StoredTypes(string file)
        {
            // Reads the type column with a plain SQLite connection, not through JointDb, so the
            // stored text itself is checked.
            using var connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + file);
            connection.Open();
            using var command = new System.Data.SQLite.SQLiteCommand("SELECT type FROM connections ORDER BY type;", connection);
            using var reader = command.ExecuteReader();
            var types = new List<string>();
            while (reader.Read()) types.Add(reader.GetString(0));
            return types;
        }

        /// <summary>
        /// The foot is made for EndId (Alu, 8, 40, 40x80), and the rows trace the results. A
        /// different name alone fails with Name and passes with NameAndGrid. A different grid and
        /// name fails with NameAndGrid and passes with SlotAndManufacturer.
        /// </summary>
        [Theory]
        [InlineData("40", "40x40", BeamIdFilter.Name, false)]
        [InlineData("40", "40x40", BeamIdFilter.NameAndGrid, true)]
        [InlineData("45", "45x45", BeamIdFilter.NameAndGrid, false)]
        [InlineData("45", "45x45", BeamIdFilter.SlotAndManufacturer, true)]
        public void AFootMatchesOtherBeamsAsTheFilterAllows(string grid, string name, BeamIdFilter filter, bool matches)
        {
            using var temp = new TempFolder();
            var other = new AluBeamId("Alu", "8", grid, name);
            // Both end beams sit at the same place, and each gets its own front foot situation.
            var (ends, _) = Beams(temp, EndId, other);
            var (end, otherEnd) = (ends[0], ends[1]);
            var db = NewJointDb(temp, "local");
            // Only the first end beam's foot is stored. The second beam can match it only through
            // the filter.
            db.AddFoot(new Draft("F1", JointType.Foot, new Dictionary<string, BlindCutData>()), end.FootSituations(BeamEnd.Front).Single(), new Answers(null));

            Assert.Equal(matches, db.MatchingFeet(otherEnd.FootSituations(BeamEnd.Front).Single(), filter).Any());
        }
    }
}
