/*
 * Holds a 4x4 transform as sixteen doubles named by row and column, builds translations, uniform
 * scales and axis-angle rotations, and combines, inverts, compares and formats them. ToArray
 * flattens the entries row by row, and the private array constructor reads them back in the same
 * order. That lets Multiply, Invert, EqualsRoughly and ToString all work on flat 16-element arrays
 * indexed row * 4 + column. Point.Transform and Vector.Transform read these entries to apply a
 * matrix, and the vector form skips row 4.
 */
using System;
using System.Linq;

namespace Zenledex.Core.Numerics {
    /// <summary>
    /// A 4x4 transform in row-vector convention: a point is the row (x, y, z, 1) multiplied from the left,
    /// rows 1-3 hold the rotated axes and row 4 the translation. <c>a.Multiply(b)</c> applies a first, then b.
    /// Text form: "(m11,m12,...,m44)", invariant culture.
    /// </summary>
    public struct Matrix {
        /// <summary>
        /// Entry Mrc sits in row r, column c. From outside the struct, entries can only be changed
        /// through Translation, which rewrites M41 to M43.
        /// </summary>
        public double M11 { get; private set; }
        public double M12 { get; private set; }
        public double M13 { get; private set; }
        public double M14 { get; private set; }
        public double M21 { get; private set; }
        public double M22 { get; private set; }
        public double M23 { get; private set; }
        public double M24 { get; private set; }
        public double M31 { get; private set; }
        public double M32 { get; private set; }
        public double M33 { get; private set; }
        public double M34 { get; private set; }
        public double M41 { get; private set; }
        public double M42 { get; private set; }
        public double M43 { get; private set; }
        public double M44 { get; private set; }

        public Matrix(double m11, double m12, double m13, double m14,
                      double m21, double m22, double m23, double m24,
                      double m31, double m32, double m33, double m34,
                      double m41, double m42, double m43, double m44) {
            M11 = m11; M12 = m12; M13 = m13; M14 = m14;
            M21 = m21; M22 = m22; M23 = m23; M24 = m24;
            M31 = m31; M32 = m32; M33 = m33; M34 = m34;
            M41 = m41; M42 = m42; M43 = m43; M44 = m44;
        }

        /// <summary>The transform from the local system given by the axes and origin to the one they are given in.</summary>
        public Matrix(Vector xAxis, Vector yAxis, Vector zAxis, Point origin) : this(
            xAxis.X, xAxis.Y, xAxis.Z, 0,
            yAxis.X, yAxis.Y, yAxis.Z, 0,
            zAxis.X, zAxis.Y, zAxis.Z, 0,
            origin.X, origin.Y, origin.Z, 1) { }

        /// <summary>
        /// Reads the first sixteen entries in the row-major order ToArray produces. A shorter array
        /// throws IndexOutOfRangeException.
        /// </summary>
        private Matrix(double[] m) : this(m[0], m[1], m[2], m[3], m[4], m[5], m[6], m[7],
                                          m[8], m[9], m[10], m[11], m[12], m[13], m[14], m[15]) { }

        /// <summary>
        /// Returns a new value on each read: 1 on the diagonal, 0 everywhere else.
        /// </summary>
        public static Matrix Identity => new Matrix(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1);

        /// <summary>The translation row (M41, M42, M43).</summary>
        public Point Translation {
            get => new Point(M41, M42, M43);
            // Only the three translation entries change; M44 and the axis rows stay as they are.
            // Because Matrix is a struct, setting this on a copy leaves the original untouched.
            set { M41 = value.X; M42 = value.Y; M43 = value.Z; }
        }

        public static Matrix CreateTranslation(Point p) => CreateTranslation(p.X, p.Y, p.Z);

        public static Matrix CreateTranslation(double x, double y, double z) =>
            new Matrix(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, x, y, z, 1);

        /// <summary>Right-handed rotation by <paramref name="angle"/> radians about <paramref name="axis"/> through the origin.</summary>
        public static Matrix CreateFromAxisAngle(Vector axis, double angle) {
            // Normalizing lets the axis have any nonzero length. A zero axis divides 0 by 0 and
            // fills the rotation entries with NaN.
            Vector a = axis.Normalize();
            double x = a.X, y = a.Y, z = a.Z, s = Math.Sin(angle), c = Math.Cos(angle), t = 1 - c;
            // Example: axis UnitZ with angle PI/2 gives x = y = 0, z = 1, s = 1, c = 0 and t = 1.
            // Row 1 becomes (0, 1, 0) and row 2 (-1, 0, 0), so UnitX goes to UnitY and UnitY to
            // -UnitX, a counterclockwise turn seen from +z.
            return new Matrix(
                t * x * x + c, t * x * y + s * z, t * x * z - s * y, 0,
                t * x * y - s * z, t * y * y + c, t * y * z + s * x, 0,
                t * x * z + s * y, t * y * z - s * x, t * z * z + c, 0,
                0, 0, 0, 1);
        }

        public static Matrix CreateRotationX(double angle) => CreateFromAxisAngle(Vector.UnitX, angle);
        public static Matrix CreateRotationY(double angle) => CreateFromAxisAngle(Vector.UnitY, angle);
        public static Matrix CreateRotationZ(double angle) => CreateFromAxisAngle(Vector.UnitZ, angle);

        /// <summary>Uniform scale about the origin.</summary>
        public static Matrix CreateScale(double scale) => new Matrix(scale, 0, 0, 0, 0, scale, 0, 0, 0, 0, scale, 0, 0, 0, 0, 1);

        /// <summary>
        /// Row-major: index = row * 4 + column, so the translation row sits at indexes 12 to 14.
        /// </summary>
        public double[] ToArray() => new[] { M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44 };

        /// <summary>The product this * <paramref name="other"/>: this transform first, then the other.</summary>
        public Matrix Multiply(Matrix other) {
            double[] a = ToArray(), b = other.ToArray(), r = new double[16];
            // Each r[i * 4 + j] is the dot product of row i of this with column j of other.
            // Example: CreateTranslation(1, 0, 0).Multiply(CreateScale(2)) puts 1 * 2 = 2 in M41,
            // so the origin first moves to (1, 0, 0) and is then scaled to (2, 0, 0).
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++)
                        r[i * 4 + j] += a[i * 4 + k] * b[k * 4 + j];
            return new Matrix(r);
        }

        /// <summary>The inverse; all NaN when the matrix is singular.</summary>
        public Matrix Invert() {
            // The success flag is dropped here, so a singular input shows up only as NaN entries;
            // the static overload returns the flag.
            Invert(this, out Matrix result);
            return result;
        }

        /// <summary>Inverts by Gauss-Jordan elimination with partial pivoting; false (and all NaN) when singular.</summary>
        public static bool Invert(Matrix matrix, out Matrix result) {
            // Every row operation is applied to a and inv together. Once a has been reduced to the
            // identity, inv holds the inverse.
            double[] a = matrix.ToArray(), inv = Identity.ToArray();
            for (int col = 0; col < 4; col++) {
                int pivot = col;
                // Partial pivoting picks the row at or below col with the largest magnitude in
                // this column, so the division below never uses a smaller divisor than necessary.
                for (int row = col + 1; row < 4; row++)
                    if (Math.Abs(a[row * 4 + col]) > Math.Abs(a[pivot * 4 + col])) pivot = row;
                // If even the best pivot is under 1e-12, no usable row is left for this column.
                // The matrix is then treated as singular and every output entry is NaN.
                if (Math.Abs(a[pivot * 4 + col]) < 1e-12) {
                    result = new Matrix(Enumerable.Repeat(double.NaN, 16).ToArray());
                    return false;
                }
                // Swaps the pivot row into place in both arrays; when pivot equals col, the swap
                // changes nothing.
                for (int k = 0; k < 4; k++) {
                    (a[col * 4 + k], a[pivot * 4 + k]) = (a[pivot * 4 + k], a[col * 4 + k]);
                    (inv[col * 4 + k], inv[pivot * 4 + k]) = (inv[pivot * 4 + k], inv[col * 4 + k]);
                }
                // Dividing the pivot row by d makes its diagonal entry exactly 1.
                double d = a[col * 4 + col];
                for (int k = 0; k < 4; k++) { a[col * 4 + k] /= d; inv[col * 4 + k] /= d; }
                // Clears this column in every other row, above as well as below the pivot, so no
                // back-substitution pass is needed. Example: for CreateTranslation(1, 2, 3), row 4
                // loses 1, 2 and 3 times rows 1 to 3 in turn, which leaves inv's row 4 as (-1, -2,
                // -3, 1).
                for (int row = 0; row < 4; row++) {
                    if (row == col) continue;
                    double f = a[row * 4 + col];
                    for (int k = 0; k < 4; k++) { a[row * 4 + k] -= f * a[col * 4 + k]; inv[row * 4 + k] -= f * inv[col * 4 + k]; }
                }
            }
            // Reached only after all four columns found a pivot, so every entry is finite for
            // finite input.
            result = new Matrix(inv);
            return true;
        }

        /// <summary>Axes from rows 1-3, origin from row 4.</summary>
        public CoordinateSystem GetCoordinateSystem() => new CoordinateSystem(
            new Vector(M11, M12, M13), new Vector(M21, M22, M23), new Vector(M31, M32, M33), new Point(M41, M42, M43));

        /// <summary>All sixteen entries within 1e-6.</summary>
        public bool EqualsRoughly(Matrix other) {
            double[] a = ToArray(), b = other.ToArray();
            for (int i = 0; i < 16; i++)
                if (!a[i].EqualsRoughly(b[i])) return false;
            return true;
        }

        public override string ToString() => CoreMath.FormatValues(ToArray());

        /// <summary>
        /// Needs sixteen values, taken in the same row-major order that ToString writes them.
        /// </summary>
        public static Matrix Parse(string text) => new Matrix(CoreMath.ParseValues(text, 16, nameof(Matrix)));
    }
}
