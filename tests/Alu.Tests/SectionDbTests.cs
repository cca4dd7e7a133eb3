/*
 * Round-trips a two-contour section through the SQLite section store. Contours and segments come
 * back in insertion order with the arc's centre, end, axis and direction intact. Inserting the
 * same uid again throws ConstraintException, and after deletion GetSection returns null.
 */
using System;
using System.Data;
using System.Linq;
using Zenledex.Core.Numerics;
using Zenledex.Sections;
using Zenledex.SectionSqlite;
using Xunit;
using Line = Zenledex.Sections.Line;

namespace Alu.Tests
{
    public class SectionDbTests
    {
        /// <summary>
        /// A closed first contour (line, arc, line) and a second contour of a single line. The
        /// read-back check expects segment counts 3 and 1, and RemoteJointDbTests relies on the
        /// count of 2 contours.
        /// </summary>
        internal static Section Profile() => new Section(new[]
        {
            new Contour(new Segment[]
            {
                new Line(new Point(0, 0, 0), new Point(0.04, 0, 0)),
                new Arc(new Point(0.04, 0.01, 0), new Point(0.04, 0, 0), new Point(0.05, 0.01, 0), Vector.UnitZ, false),
                new Line(new Point(0.05, 0.01, 0), new Point(0, 0, 0)),
            }),
            new Contour(new Segment[] { new Line(new Point(0.01, 0.005, 0), new Point(0.02, 0.005, 0)) }),
        });

        [Fact]
        public void StoredSectionReadsBackInOrderAndIsDeleted()
        {
            using var temp = new TempFolder();
            var db = new SectionSource(temp.FilePath("sections.sqlite"), TempFolder.Scripts.FullName);
            var uid = Guid.NewGuid();

            db.InsertSection(uid, Profile());
            Section read = db.GetSection(uid);

            Assert.Equal(new[] { 3, 1 }, read.Contours.Select(c => c.Segments.Count));
            var arc = Assert.IsType<Arc>(read.Contours[0].Segments[1]);
            Assert.Equal(new Point(0.04, 0.01, 0), arc.CenterPoint);
            Assert.Equal(new Point(0.05, 0.01, 0), arc.EndPoint);
            Assert.Equal(Vector.UnitZ, arc.Axis);
            Assert.False(arc.NegativeDirection);
            // The closing line starts where the arc ends, at (0.05, 0.01, 0). This shows that the
            // segment order and the endpoints both survive storage.
            Assert.Equal(new Point(0.05, 0.01, 0), Assert.IsType<Line>(read.Contours[0].Segments[2]).StartPoint);
            // The uid is the key, so a second insert under the same uid throws instead of
            // overwriting.
            Assert.Throws<ConstraintException>(() => db.InsertSection(uid, Profile()));

            db.DeleteSection(uid);
            Assert.Null(db.GetSection(uid));
        }
    }
}
