/*
 * Static helpers for the geometry types. Rough equality uses the absolute tolerance Epsilon. The
 * text helpers form a round trip: FormatValues writes "(a,b,c)" using Format for each value, and
 * ParseValues or TryParseValues read it back with invariant culture, so each value parses back to
 * the same double.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Zenledex.Core.Numerics {
    /// <summary>
    /// Constants and helpers shared by the geometry types: clamping, rough (1e-6) comparison, centers.
    /// </summary>
    public static class CoreMath {
        /// <summary>A whole turn in radians.</summary>
        public const double TAU = 2 * Math.PI;

        /// <summary>Absolute tolerance of every EqualsRoughly comparison.</summary>
        internal const double Epsilon = 1e-6;

        /// <summary>
        /// If min &gt; max, the first test wins: Clamp(5, 10, 0) gives 10. A NaN value fails both
        /// comparisons and comes back as NaN.
        /// </summary>
        public static double Clamp(double value, double min, double max) => value < min ? min : value > max ? max : value;

        /// <summary>
        /// This overload is an extension method, unlike the double overload above.
        /// </summary>
        public static int Clamp(this int value, int min, int max) => value < min ? min : value > max ? max : value;

        /// <summary>
        /// The tolerance is absolute, not relative: 1e9 and 1e9 + 0.001 compare unequal. NaN never
        /// equals anything.
        /// </summary>
        public static bool EqualsRoughly(this double a, double b) => Math.Abs(a - b) <= Epsilon;

        public static bool EqualsRoughly(Point a, Point b) => a.EqualsRoughly(b);

        public static bool EqualsRoughly(Vector a, Vector b) => a.EqualsRoughly(b);

        public static bool EqualsRoughly(Matrix a, Matrix b) => a.EqualsRoughly(b);

        /// <summary>Same plane with the same normal direction.</summary>
        public static bool EqualsRoughly(Plane a, Plane b) => a.Normal.EqualsRoughly(b.Normal) && a.IsPointOnPlane(b.Point);

        /// <summary>The mean of the points.</summary>
        public static Point GetCenter(IList<Point> points) {
            if (points == null) throw new ArgumentNullException(nameof(points));
            Vector sum = Vector.Zero;
            foreach (Point p in points) sum += p.ToVector();
            // For an empty list the scale factor is 1.0 / 0, which is positive infinity.
            return (sum * (1.0 / points.Count)).ToPoint();
        }

        /// <summary>Writes a double so that double.Parse with invariant culture gives the same value back.</summary>
        internal static string Format(double d) {
            // "R" is parsed back and compared. If it does not give the same double, G17 is used,
            // which carries enough digits to round-trip. NaN keeps "NaN", since double.Equals
            // treats NaN as equal to itself.
            string s = d.ToString("R", CultureInfo.InvariantCulture);
            return double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture).Equals(d) ? s : d.ToString("G17", CultureInfo.InvariantCulture);
        }

        /// <summary>Reads "(a,b,...)" or "a,b,..." with exactly <paramref name="count"/> invariant numbers.</summary>
        internal static bool TryParseValues(string text, int count, out double[] values) {
            values = null;
            if (text == null) return false;
            string s = text.Trim();
            // Parentheses are stripped only as a pair. "(1,2" keeps its "(", so "(1" fails to
            // parse and the result is false.
            if (s.StartsWith("(") && s.EndsWith(")")) s = s.Substring(1, s.Length - 2);
            // Each part may carry spaces, since NumberStyles.Float allows leading and trailing
            // white space: "( 1, 2 )" reads as 1 and 2.
            string[] parts = s.Split(',');
            // "1,2,3" with count 2 fails here.
            if (parts.Length != count) return false;
            var result = new double[count];
            for (int i = 0; i < count; i++)
                if (!double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out result[i])) return false;
            // Assigned only after every part has parsed, so values stays null on any failure.
            values = result;
            return true;
        }

        /// <summary>
        /// A null text throws ArgumentNullException rather than FormatException. Any other bad text
        /// throws FormatException naming the text and typeName.
        /// </summary>
        internal static double[] ParseValues(string text, int count, string typeName) {
            if (text == null) throw new ArgumentNullException(nameof(text));
            if (!TryParseValues(text, count, out double[] values))
                throw new FormatException($"\"{text}\" is not a {typeName}.");
            return values;
        }

        /// <summary>
        /// FormatValues(1, 0.1) gives "(1,0.1)", which ParseValues reads back when count is 2.
        /// </summary>
        internal static string FormatValues(params double[] values) {
            var parts = new string[values.Length];
            for (int i = 0; i < values.Length; i++) parts[i] = Format(values[i]);
            return "(" + string.Join(",", parts) + ")";
        }
    }
}
