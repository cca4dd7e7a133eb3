/*
 * Dimension set with width Breite, height Hoehe, thickness Dicke and rounding radius Radius. Every
 * property indexes the map directly, so a key missing from the supplied dimensions throws on
 * access.
 */
using System.Collections.Generic;
using Zenledex.Core.ErrorHandling;

namespace Zenledex.Part.Beams.Specific
{
    public sealed class DimensionsRERO : BaseBeamDimensions
    {
        public override double WidthInX => Dimensions["Breite"];
        public override double HeightInY => Dimensions["Hoehe"];
        
        
        public double Thickness => Dimensions["Dicke"];
        public double RoundingRadius => Dimensions["Radius"];

        public DimensionsRERO(IReadOnlyDictionary<string, double> dimensions, IReadOnlyDictionary<string, string> userProperties) : base(dimensions, userProperties)
        {
        }
    }
}
