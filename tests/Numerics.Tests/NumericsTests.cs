/*
 * Tests that fix conventions of the numerics library. Points transform as row vectors, and
 * Multiply applies the left matrix first. The tests also cover vector products, and intersections
 * and distances that return null when there is no single answer. Further checks show an absolute
 * equality tolerance between 5e-7 and 5e-6, and text round trips that ignore the current culture.
 */
using System;
using System.Globalization;
using System.Threading;
using Xunit;
using Zenledex.Core.Numerics;

namespace Numerics.Tests {
    public class NumericsTests {
        /// <summary>
        /// The message shows both points when they differ.
        /// </summary>
        private static void Near(Point expected, Point actual) => Assert.True(expected.EqualsRoughly(actual), $"{expected} != {actual}");

        [Fact]
        public void TransformsFollowTheRowVectorConvention() {
            var p = new Point(1, 2, 3);
            Near(new Point(11, 2, 3), p.Transform(Matrix.CreateTranslation(10, 0, 0)));
            // Right-handed: X turned +90 degrees about Z becomes Y; vectors ignore the translation row.
            Assert.True(Vector.UnitX.Transform(Matrix.CreateRotationZ(Math.PI / 2)).EqualsRoughly(Vector.UnitY));
            Assert.True(Vector.UnitX.Rotate(Vector.UnitZ, Math.PI / 2).EqualsRoughly(Vector.UnitY));
            Assert.True(Vector.UnitX.Transform(Matrix.CreateTranslation(5, 5, 5)).EqualsRoughly(Vector.UnitX));

            // The axes Y, Z, X form a cyclic order, and Y × Z = X, so the system is right-handed.
            var cs = new CoordinateSystem(Vector.UnitY, Vector.UnitZ, Vector.UnitX, new Point(4, 5, 6));
            // The frame matrix followed by a uniform scale of 2 must invert back to the start
            // point.
            Matrix m = cs.ToMatrix().Multiply(Matrix.CreateScale(2));
            Near(p, p.Transform(m).Transform(m.Invert()));
            Assert.True(m.Multiply(m.Invert()).EqualsRoughly(Matrix.Identity));
            Assert.True(cs.IsRightHanded);
            Assert.Equal(cs, new Matrix(cs.XAxis, cs.YAxis, cs.ZAxis, cs.Origin).GetCoordinateSystem());
            // A zero scale cannot be inverted, so Invert reports false.
            Assert.False(Matrix.Invert(Matrix.CreateScale(0), out _));
        }

        [Fact]
        public void MultiplyAppliesTheLeftMatrixFirst() {
            Matrix move = Matrix.CreateTranslation(1, 0, 0), turn = Matrix.CreateRotationZ(Math.PI / 2);
            // Move first: the origin goes to (1,0,0), and the turn then takes it to (0,1,0). Turn
            // first leaves the origin in place, and the move then gives (1,0,0).
            Near(new Point(0, 1, 0), Point.Zero.Transform(move.Multiply(turn)));
            Near(new Point(1, 0, 0), Point.Zero.Transform(turn.Multiply(move)));
        }

        [Fact]
        public void VectorProducts() {
            var a = new Vector(3, 0, 4);
            Assert.Equal(5, a.Length());
            Assert.Equal(new Vector(0.6, 0, 0.8), a.Normalize());
            Assert.Equal(Vector.UnitZ, Vector.UnitX.Cross(Vector.UnitY));
            // Reversing the operands flips the sign, so Y × X is −Z.
            Assert.Equal(-Vector.UnitZ.Z, Vector.UnitY.Cross(Vector.UnitX).Z);
            // 3·1 + 0·5 + 4·2 = 11.
            Assert.Equal(11, a.Dot(new Vector(1, 5, 2)));
            // The angle ignores length, so scaling Y by 3 still gives π/2. The comparison is to 12
            // decimal places.
            Assert.Equal(Math.PI / 2, Vector.AngleBetween(Vector.UnitX, Vector.UnitY * 3), 12);
            Assert.True(Vector.UnitX.PerpendicularTo(Vector.UnitZ));
        }

        [Fact]
        public void PlaneIntersectionsAndDistances() {
            // The normal is given with length 5.
            var plane = new Plane(new Point(0, 0, 2), Vector.UnitZ * 5);
            var down = new Line(new Point(1, 1, 10), new Point(1, 1, 9));
            Near(new Point(1, 1, 2), plane.Intersect(down).Value);
            // The line steps by the unit vector from (1,1,10) to (1,1,9), so (1,1,2) lies 8 steps
            // along. A point off the line gives null.
            Assert.Equal(8, down.PointParam(new Point(1, 1, 2)).Value, 9);
            Assert.Null(down.PointParam(new Point(2, 1, 2)));
            var flat = new Line(new Point(0, 0, 3), Vector.UnitX);
            // A line parallel to the plane, at z = 3, has no intersection.
            Assert.Null(Intersection.LinePlane(ref flat, ref plane));
            // Signed distance is 0.5 − 2 = −1.5 even though the normal has length 5.
            Assert.Equal(-1.5, plane.DistanceToPlaneSigned(new Point(7, 7, 0.5)), 12);
            Near(new Point(7, 7, 2), plane.ProjectPointOntoPlane(new Point(7, 7, 0.5)));

            var wall = new Plane(new Point(3, 0, 0), Vector.UnitX);
            // The planes z = 2 and x = 3 meet in a line along Y.
            Line common = Intersection.PlanePlane(ref plane, ref wall).Value;
            Assert.True(plane.IsPointOnPlane(common.Point) && wall.IsPointOnPlane(common.Point));
            Assert.True(common.Direction.EqualsRoughly(Vector.UnitY));
            // A plane intersected with itself gives no single line, so the result is null.
            Assert.Null(Intersection.PlanePlane(ref plane, ref plane));
        }

        [Fact]
        public void LineAndSegmentIntersections() {
            var a = new Line(new Point(0, 0, 0), Vector.UnitX);
            var b = new Line(new Point(2, -1, 0), new Point(2, 1, 0));
            var parallel = new Line(new Point(0, 1, 0), Vector.UnitX);
            var skew = new Line(new Point(2, 0, 1), Vector.UnitY);
            Near(new Point(2, 0, 0), a.Intersect(ref b).Value);
            Assert.Null(a.Intersect(ref parallel));
            // The second line runs at z = 1 and never meets the X axis.
            Assert.Null(Intersection.LineLine(ref a, ref skew));

            // A segment ending exactly on the other segment counts as an intersection.
            Near(new Point(1, 0, 0), Intersection.SegmentSegment(Point.Zero, new Point(2, 0, 0), new Point(1, -1, 0), new Point(1, 0, 0)).Value);
            // The segment at x = 3 lies beyond the end of the first segment, so there is no
            // intersection even though their lines cross.
            Assert.Null(Intersection.SegmentSegment(Point.Zero, new Point(2, 0, 0), new Point(3, -1, 0), new Point(3, 1, 0)));
            Assert.Null(Intersection.SegmentSegment(Point.Zero, new Point(2, 0, 0), new Point(0, 1, 0), new Point(2, 1, 0)));
        }

        [Theory]
        [InlineData(5e-7, true)]
        [InlineData(5e-6, false)]
        public void EqualsRoughlyUsesAnAbsoluteTolerance(double offset, bool expected) {
            Assert.Equal(expected, 1.0.EqualsRoughly(1.0 + offset));
            Assert.Equal(expected, new Point(1, 2, 3).EqualsRoughly(new Point(1, 2, 3 + offset)));
            Assert.Equal(expected, CoreMath.EqualsRoughly(Matrix.Identity, Matrix.CreateTranslation(0, offset, 0)));
            // Planes count as equal when their root points differ only within the plane and the
            // offset along the normal is within tolerance.
            Assert.Equal(expected, CoreMath.EqualsRoughly(new Plane(Point.Zero, Vector.UnitZ), new Plane(new Point(5, 5, offset), Vector.UnitZ)));
        }

        [Fact]
        public void TextRoundTripsInvariantWithoutSpaces() {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a decimal comma, so these checks show that text output and parsing do not
            // follow the thread culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try {
                var p = new Point(0.1, -2.5e-9, 1234567.891);
                Assert.DoesNotContain(" ", p.ToString());
                Assert.Equal(p, Point.Parse(p.ToString()));
                // NaN survives a round trip through text.
                Assert.True(Point.TryParse(new Point(double.NaN).ToString(), out Point nan) && double.IsNaN(nan.Y));
                Assert.False(Point.TryParse(null, out _));
                // A comma-separated pair is rejected.
                Assert.False(Point.TryParse("1,2", out _));
                var v = new Vector(1.0 / 3, 2, -0.7);
                Assert.Equal(v, Vector.Parse(v.ToString()));
                Matrix m = Matrix.CreateFromAxisAngle(new Vector(1, 2, 3), 0.7).Multiply(Matrix.CreateTranslation(p));
                Assert.Equal(m, Matrix.Parse(m.ToString()));
                // Text of a point is not accepted as a matrix.
                Assert.Throws<FormatException>(() => Matrix.Parse(p.ToString()));
            }
            finally {
                // Restores the culture so later tests are unaffected.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
