using System;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper;
using Zenledex.Types.Geometry;

namespace Zenledex.Part.Geometry {
    /// <summary>
    /// Stores a line segment that is defined by its two points.
    /// The most simple is fixed in space through the points.
    /// </summary>
    public class PointLine : IConstructionLine, ILineSegment {

        public const string DataPrefix = "fixedPointLine";
        public Point Start { get; private set; }
        public Point End { get; private set; }

        public double Length { get; private set; }
        public Vector Direction { get; private set; }



        /// <summary>
        /// Constructs a fixed point line.
        /// Fails when the points overlap.
        /// </summary>
        public PointLine(Point start, Point end) {
            Initialize(start, end);
        }

        /// <summary>
        /// Constructs a fixed point line from its data string.
        /// </summary>
        public PointLine(string dataString) {
            if (dataString == null)
                throw new ArgumentNullException("dataString");

            // The record must split on single spaces into exactly three tokens: the prefix, then
            // two points. Doubled spaces or extra fields make it malformed.
            string[] splitStrings = dataString.Split(' ');

            Point start = new Point(), end = new Point();
            if (splitStrings.Length == 3 &&
                splitStrings[0].Equals(DataPrefix, StringComparison.Ordinal) &&
                Point.TryParse(splitStrings[1], out start) &&
                Point.TryParse(splitStrings[2], out end)) {
                
                Initialize(start, end);
            }
            else
                throw new ArgumentException("The data string is malformed.");
        }

        /// <summary>
        /// Constructs a fixed point line from a line segment.
        /// </summary>
        public PointLine(ILineSegment line) {
            if (line == null)
                throw new ArgumentNullException("line");

            Initialize(line.Start, line.End);
        }



        /// <summary>
        /// A fixed point line never has a component, so this always returns false with null.
        /// </summary>
        public bool TryGetComponent(out Component comp) {
            comp = null;
            return false;
        }

        private void Initialize(Point start, Point end) {
            Vector diff = end.Subtract(start);
            Length = diff.Length();
            // Segments shorter than 1e-06 are rejected, so Direction is never taken from a
            // near-zero difference; Start and End are set only after this check passes.
            if (Length < 1e-06)
                throw new ArgumentException("The given points overlap.");

            Start = start;
            End = end;
            Direction = diff.Normalize();
        }

        /// <summary>
        /// Constructs a data string from a PointLine object.
        /// </summary>
        /// <returns>The data string.</returns>
        public string GetDataString() {
            return DataPrefix + " " + Start.ToString() + " " + End.ToString();
        }

        public bool EqualsRoughly(PointLine other) {
            if (other == null)
                return false;

            // Comparison is direction-sensitive: the same segment with Start and End swapped is
            // not roughly equal.
            return CoreMath.EqualsRoughly(Start, other.Start) &&
                   CoreMath.EqualsRoughly(End, other.End);
        }

    }
}
