using System;

namespace Zenledex.Core.Numerics {
    /// <summary>
    /// A point in 3D space. Text form: "(x,y,z)", invariant culture, no spaces.
    /// </summary>
    public struct Point {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public Point(double x, double y, double z) { X = x; Y = y; Z = z; }

        /// <summary>A point with all three coordinates set to <paramref name="value"/>.</summary>
        public Point(double value) : this(value, value, value) { }

        public static Point Zero => new Point(0, 0, 0);
        public static Point One => new Point(1, 1, 1);

        /// <summary>The vector from <paramref name="other"/> to this point.</summary>
        public Vector Subtract(Point other) => new Vector(X - other.X, Y - other.Y, Z - other.Z);

        public Point Add(Vector v) => new Point(X + v.X, Y + v.Y, Z + v.Z);

        /// <summary>Row vector (x, y, z, 1) times the matrix: rotation rows, then the translation row.</summary>
        public Point Transform(Matrix m) => new Point(
            X * m.M11 + Y * m.M21 + Z * m.M31 + m.M41,
            X * m.M12 + Y * m.M22 + Z * m.M32 + m.M42,
            X * m.M13 + Y * m.M23 + Z * m.M33 + m.M43);

        public double DistanceTo(Point other) => Subtract(other).Length();

        public Vector ToVector() => new Vector(X, Y, Z);

        public double[] ToArray() => new[] { X, Y, Z };

        /// <summary>Moves the point <paramref name="distance"/> along the (normalized) <paramref name="direction"/>.</summary>
        public Point Translate(Vector direction, double distance) => Add(direction.Normalize().Scale(distance));

        public bool EqualsRoughly(Point other) =>
            X.EqualsRoughly(other.X) && Y.EqualsRoughly(other.Y) && Z.EqualsRoughly(other.Z);

        public Point Scale(double factor) => new Point(X * factor, Y * factor, Z * factor);

        public static Point operator +(Point p, Vector v) => p.Add(v);
        public static Point operator +(Vector v, Point p) => p.Add(v);
        public static Point operator -(Point p, Vector v) => new Point(p.X - v.X, p.Y - v.Y, p.Z - v.Z);
        public static Vector operator -(Point a, Point b) => a.Subtract(b);
        public static Point operator *(Point p, double factor) => p.Scale(factor);

        public override string ToString() => CoreMath.FormatValues(X, Y, Z);

        public static Point Parse(string text) {
            double[] v = CoreMath.ParseValues(text, 3, nameof(Point));
            return new Point(v[0], v[1], v[2]);
        }

        public static bool TryParse(string text, out Point point) {
            bool ok = CoreMath.TryParseValues(text, 3, out double[] v);
            point = ok ? new Point(v[0], v[1], v[2]) : default;
            return ok;
        }
    }
}
