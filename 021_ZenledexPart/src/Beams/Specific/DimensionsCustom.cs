/*
 * Dimension set reading width in X from Breite and height in Y from Hoehe, both by indexer, so a
 * missing key throws on access.
 */
using System.Collections.Generic;

namespace Zenledex.Part.Beams.Specific
{
    public sealed class DimensionsCustom: BaseBeamDimensions
    {
        public override double WidthInX => Dimensions["Breite"];
        public override double HeightInY => Dimensions["Hoehe"];

        public DimensionsCustom(IReadOnlyDictionary<string, double> dimensions, IReadOnlyDictionary<string, string> userProperties) : base(dimensions, userProperties)
        {
        }
    }
}
