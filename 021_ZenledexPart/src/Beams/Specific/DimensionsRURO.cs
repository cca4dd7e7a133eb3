/*
 * Gives a round profile's dimensions with a Thickness taken from "Dicke". Width, height and
 * Diameter all read "Durchmesser", so X and Y extents are equal. A missing entry throws
 * KeyNotFoundException.
 */
using System.Collections.Generic;

namespace Zenledex.Part.Beams.Specific
{
    public sealed class DimensionsRURO : BaseBeamDimensions
    {
        public override double WidthInX => Dimensions["Durchmesser"];
        public override double HeightInY => Dimensions["Durchmesser"];

        public double Diameter => Dimensions["Durchmesser"];

        public double Thickness => Dimensions["Dicke"];

        public DimensionsRURO(IReadOnlyDictionary<string, double> dimensions,
            IReadOnlyDictionary<string, string> userProperties)
            : base(dimensions, userProperties)
        {
        }
    }
}
