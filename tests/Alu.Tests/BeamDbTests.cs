/*
 * Tests BeamDb, the store of beam templates. Each test first writes templates into a database in a
 * temporary folder, then reads them back through the lookup methods, by uid and by deletion.
 * Template, NewBeamDb and TemplateFile are internal so that JointDbTests can build its beam
 * databases the same way. Every template gets the same section, channel, slots and properties;
 * only its id differs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Zenledex.Alu;
using Zenledex.Alu.Sqlite;
using Xunit;

namespace Alu.Tests
{
    public class BeamDbTests
    {
        /// <summary>
        /// The assertions on GetTemplateData check exactly these values: a 0.04 by 0.08 section,
        /// one channel "1", slot S1 unblocked and slot S2 blocked, and the Material property. The
        /// section size is the same whatever the id's name says.
        /// </summary>
        internal static AluTemplateData Template(AluBeamId id) => new AluTemplateData(
            id,
            (0.04, 0.08),
            new List<AluChannelData> { new AluChannelData(id, "1", (0, 0)) },
            new List<AluSlotData> { new AluSlotData(id, "S1", (0.02, 0), (1, 0), false), new AluSlotData(id, "S2", (-0.02, 0), (-1, 0), true) },
            new Dictionary<string, string> { ["Material"] = "AlMgSi0.5" });

        /// <summary>
        /// The database files go into temp.Dir, with scripts from TempFolder.Scripts.
        /// </summary>
        internal static BeamDb NewBeamDb(TempFolder temp) => new BeamDb(new BeamDatabaseInfo(temp.Dir, TempFolder.Scripts));

        /// <summary>
        /// Every call writes to the same path, template.SLDPRT, so all inserts in one test are
        /// handed the same file. Its text "part" only gives the file some content to copy.
        /// </summary>
        internal static FileInfo TemplateFile(TempFolder temp)
        {
            var file = new FileInfo(temp.FilePath("template.SLDPRT"));
            File.WriteAllText(file.FullName, "part");
            return file;
        }

        [Fact]
        public void InsertedBeamsAreFoundByFilterAndDeleted()
        {
            using var temp = new TempFolder();
            var db = NewBeamDb(temp);
            var ids = new[]
            {
                new AluBeamId("Alu", "8", "40", "40x80"),
                new AluBeamId("Alu", "8", "40", "40x40"),
                new AluBeamId("Alu", "10", "45", "45x45"),
                new AluBeamId("Other", "8", "30", "30x30"),
            };
            // Three of the four ids share the manufacturer "Alu", and two share Alu, 8 and 40, so
            // each lookup below has something to leave out.
            foreach (var id in ids) db.InsertTemplate(Template(id), TemplateFile(temp));

            Assert.Equal(new[] { "Alu", "Other" }, db.GetManufacturers());
            // The expected order is text order, so "10" comes before "8" because '1' sorts before
            // '8'.
            Assert.Equal(new[] { "10", "8" }, db.GetSlotSizes("Alu"));
            // Two Alu beams have slot 8 and grid 40, yet "40" is expected once, so the grid list
            // holds no duplicates.
            Assert.Equal(new[] { "40" }, db.GetGridSizes("Alu", "8"));
            Assert.Equal(new[] { "40x40", "40x80" }, db.GetNames("Alu", "8", "40"));

            var data = db.GetTemplateData(ids[0]);
            Assert.Equal((0.04, 0.08), data.SectionSize);
            Assert.Equal(new[] { "1" }, data.ChannelParams.Select(c => c.Index));
            Assert.Equal(new[] { false, true }, data.SlotParams.Select(s => s.Blocked));
            Assert.Equal("AlMgSi0.5", data.Properties["Material"]);
            // GetUid gives a nullable Guid. It has a value while the id is stored and is null
            // after deletion.
            Guid uid = db.GetUid(ids[0]).Value;
            Assert.Equal(ids[0], db.GetAluBeamId(uid));
            Assert.True(db.GetTemplatePath(uid).Exists);

            db.DeleteTemplate(ids[0]);
            Assert.Null(db.GetUid(ids[0]));
            // Deleting the id removes its template file as well as its row, so the path found
            // earlier no longer exists.
            Assert.False(db.GetTemplatePath(uid).Exists);
            Assert.Equal(new[] { "40x40" }, db.GetNames("Alu", "8", "40"));
        }

        [Fact]
        public void ABeamIdIsStoredOnlyOnce()
        {
            using var temp = new TempFolder();
            var db = NewBeamDb(temp);
            var id = new AluBeamId("Alu", "8", "40", "40x40");
            db.InsertTemplate(Template(id), TemplateFile(temp));

            // The second insert of the same id throws ConstraintException. Single then shows that
            // the failed insert left no second row.
            Assert.Throws<ConstraintException>(() => db.InsertTemplate(Template(id), TemplateFile(temp)));
            Assert.Single(db.GetNames("Alu", "8", "40"));
        }
    }
}
