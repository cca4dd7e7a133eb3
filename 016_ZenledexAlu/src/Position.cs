/*
 * Holds a coordinate system and a length, checks both in the public constructor, and round-trips
 * them through a "length,matrix" attribute string. Move turns the in-plane axes and shifts the
 * origin by IParallelMovement values, producing new instances through the checking constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenledex.Core.Numerics;

namespace Zenledex.Alu {
    /// <summary>
    /// An immutable class that holds the position and length of an object. The object's position
    /// is defined by both the origin of the coordinate system and its z-axis.
    /// </summary>
    public class Position {
        private const double Epsilon = 1e-06;
        public CoordinateSystem Coords { get; }
        public double Length { get; }
        public Position(CoordinateSystem coords, double length) {
            Coords = coords;
            Length = length;
            // Lengths below 1e-6, including zero and negative values, are rejected.
            if (length < Epsilon) throw new ArgumentOutOfRangeException(nameof(length));
            // Right-handedness test: X×Y must have unit length and point along Z. With X=(1,0,0)
            // and Y=(0,1,0) the cross product is (0,0,1); Z=(0,0,1) gives a dot product of 1 and
            // passes, while Z=(0,0,-1) gives -1 and fails.
            Vector yCrossX = coords.XAxis.Cross(coords.YAxis);
            bool rightHanded = Math.Abs(yCrossX.Length() - 1) < Epsilon &&
                Math.Abs(yCrossX.Dot(coords.ZAxis) - 1) < Epsilon;
            if (!rightHanded) throw new ArgumentException(InternalStrings.CoordsNotRightHanded);
        }
        internal Position(string attributeString) {
            if (attributeString == null) throw new ArgumentNullException(nameof(attributeString));
            // Splits at the first comma only, so the matrix part may contain further commas. For
            // example, "250.5,<matrix>" gives a length of 250.5, read with the invariant culture
            // whatever the locale.
            int splitIndex = attributeString.IndexOf(',');
            if (splitIndex == -1) throw new FormatException("The attribute string is malformed.");
            string lengthString = attributeString.Substring(0, splitIndex);
            Length = double.Parse(lengthString, System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture);
            string matrixString = attributeString.Substring(splitIndex + 1);
            Coords = Matrix.Parse(matrixString).GetCoordinateSystem();
        }
        public Position Move(IParallelMovement movement) {
            if (movement == null) throw new ArgumentNullException(nameof(movement));
            double rotation = movement.GetRotation();
            // Both in-plane axes turn about the unchanged Z axis, so Z and Length are kept. With
            // zero rotation, as AluAxisData returns, the axes stay where they are.
            Vector xAxis = Coords.XAxis.Rotate(Coords.ZAxis, rotation);
            Vector yAxis = Coords.YAxis.Rotate(Coords.ZAxis, rotation);
            (double vertical, double horizontal) = movement.GetOffset();
            // The offset is applied along the rotated axes: the first value along X, the second
            // along Y.
            Point origin = Coords.Origin.Translate(xAxis, vertical).Translate(yAxis, horizontal);
            return new Position(new CoordinateSystem(xAxis, yAxis, Coords.ZAxis, origin), Length);
        }
        public Position Move(IList<IParallelMovement> movements) {
            if (movements == null) throw new ArgumentNullException(nameof(movements));
            // Movements are applied in list order, each to the previous result; an empty list
            // returns this same instance.
            return movements.Aggregate(this, (acc, next) => acc.Move(next));
        }
        internal string ToAttributeString() {
            // Mirrors the string constructor: the length in the invariant culture, one comma, then
            // the matrix text.
            return string.Format("{0},{1}", Length.ToString(
                System.Globalization.CultureInfo.InvariantCulture), Coords.ToMatrix().ToString());
        }
        /// <summary>
        /// Determines whether two Position objects are roughly equal.
        /// </summary>
        public bool EqualsRoughly(Position other) {
            if (other == null) return false;
            // Length is compared first, and the matrices are compared only if the lengths match.
            if (CoreMath.EqualsRoughly(Length, other.Length))
                return CoreMath.EqualsRoughly(Coords.ToMatrix(), other.Coords.ToMatrix());
            return false;
        }
    }
}
