/*
 * Holds a 3D displacement and supplies the vector algebra the geometry types build on: dot and
 * cross products, length, normalization, and transformation by a Matrix with its translation row
 * ignored. Equality through ==, Equals and GetHashCode compares each component exactly, while
 * EqualsRoughly allows a tolerance. Parse and ToString share CoreMath's three-value text form with
 * Point.
 */
using System;

namespace Zenledex.Core.Numerics {
    /// <summary>
    /// A direction/displacement in 3D space. Text form: "(x,y,z)", invariant culture, no spaces.
    /// </summary>
    public struct Vector : IEquatable<Vector> {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public Vector(double x, double y, double z) { X = x; Y = y; Z = z; }

        public static Vector UnitX => new Vector(1, 0, 0);
        public static Vector UnitY => new Vector(0, 1, 0);
        public static Vector UnitZ => new Vector(0, 0, 1);
        public static Vector Zero => new Vector(0, 0, 0);
        public static Vector One => new Vector(1, 1, 1);

        /// <summary>The unsigned angle in radians (0..PI) between the two vectors.</summary>
        public static double AngleBetween(Vector a, Vector b) =>
            Math.Acos(CoreMath.Clamp(a.Dot(b) / (a.Length() * b.Length()), -1.0, 1.0));

        public Vector Scale(double factor) => new Vector(X * factor, Y * factor, Z * factor);

        public double Dot(Vector other) => X * other.X + Y * other.Y + Z * other.Z;

        /// <summary>
        /// Divides by the length, so a zero vector gives NaN in every component. PerpendicularTo,
        /// Rotate and Matrix.CreateFromAxisAngle normalize too and carry that NaN on.
        /// </summary>
        public Vector Normalize() {
            double length = Length();
            return new Vector(X / length, Y / length, Z / length);
        }

        /// <summary>
        /// Right-handed: UnitX.Cross(UnitY) = (0 - 0, 0 - 0, 1 - 0) = UnitZ, and swapping the
        /// operands flips the sign.
        /// </summary>
        public Vector Cross(Vector o) => new Vector(Y * o.Z - Z * o.Y, Z * o.X - X * o.Z, X * o.Y - Y * o.X);

        public double Length() => Math.Sqrt(LengthSquared());

        /// <summary>
        /// This is the dot product with itself, so callers comparing lengths can skip the square
        /// root.
        /// </summary>
        public double LengthSquared() => Dot(this);

        /// <summary>Row vector (x, y, z, 0) times the matrix: the translation row is ignored.</summary>
        public Vector Transform(Matrix m) => new Vector(
            X * m.M11 + Y * m.M21 + Z * m.M31,
            X * m.M12 + Y * m.M22 + Z * m.M32,
            X * m.M13 + Y * m.M23 + Z * m.M33);

        public double[] ToArray() => new[] { X, Y, Z };

        public Point ToPoint() => new Point(X, Y, Z);

        public bool EqualsRoughly(Vector other) =>
            X.EqualsRoughly(other.X) && Y.EqualsRoughly(other.Y) && Z.EqualsRoughly(other.Z);

        /// <summary>
        /// Adds component by component; the + operator below forwards here.
        /// </summary>
        public Vector Add(Vector other) => new Vector(X + other.X, Y + other.Y, Z + other.Z);

        /// <summary>Rotates the vector by <paramref name="angle"/> radians about <paramref name="axis"/>, right-handed.</summary>
        public Vector Rotate(Vector axis, double angle) => Transform(Matrix.CreateFromAxisAngle(axis, angle));

        /// <summary>True when the angle between the two vectors is 90 degrees within 1e-6 (as cosine).</summary>
        public bool PerpendicularTo(Vector other) => Normalize().Dot(other.Normalize()).EqualsRoughly(0);

        public static Vector operator *(Vector v, double factor) => v.Scale(factor);
        public static Vector operator *(double factor, Vector v) => v.Scale(factor);
        /// <summary>
        /// Vector times vector is the dot product, a double, not a componentwise product.
        /// </summary>
        public static double operator *(Vector a, Vector b) => a.Dot(b);
        public static Vector operator +(Vector a, Vector b) => a.Add(b);
        public static bool operator ==(Vector a, Vector b) => a.Equals(b);
        public static bool operator !=(Vector a, Vector b) => !a.Equals(b);

        /// <summary>
        /// Exact comparison through double.Equals, under which NaN equals NaN, unlike == on plain
        /// doubles. Results of computation usually need EqualsRoughly instead.
        /// </summary>
        public bool Equals(Vector other) => X.Equals(other.X) && Y.Equals(other.Y) && Z.Equals(other.Z);
        public override bool Equals(object obj) => obj is Vector v && Equals(v);
        /// <summary>
        /// Hashes the same three components that Equals compares, so equal vectors hash alike.
        /// </summary>
        public override int GetHashCode() => (X, Y, Z).GetHashCode();

        public override string ToString() => CoreMath.FormatValues(X, Y, Z);

        public static Vector Parse(string text) {
            // Exactly three values are required; the type name goes to CoreMath along with the
            // count.
            double[] v = CoreMath.ParseValues(text, 3, nameof(Vector));
            return new Vector(v[0], v[1], v[2]);
        }
    }
}
