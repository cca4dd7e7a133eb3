/*
 * Gives a round profile's dimensions: width, height and Diameter all read the "Durchmesser" entry,
 * so X and Y extents are equal. A missing entry throws KeyNotFoundException from the dictionary
 * indexer.
 */
using System.Collections.Generic;

namespace Zenledex.Part.Beams.Specific
{
    public sealed class DimensionsRUND : BaseBeamDimensions
    {
        public override double WidthInX => Dimensions["Durchmesser"];
        public override double HeightInY => Dimensions["Durchmesser"];

        public double Diameter => Dimensions["Durchmesser"];

        public DimensionsRUND(IReadOnlyDictionary<string, double> dimensions,
            IReadOnlyDictionary<string, string> userProperties)
            : base(dimensions, userProperties)
        {
        }
    }
}
