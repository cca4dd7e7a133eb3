/*
 * Maps the section dimensions of ReroDimensions onto named properties, each reading a fixed key
 * from the inherited Dimensions on every access; Width and Height override the base values.
 */
using System.Collections.Generic;


namespace Zenledex.Part.NewBeam.Dimensions
{
    public class ReroDimensions : BeamDimensions
    {
        public override double Width => Dimensions["Breite"];
        public override double Height => Dimensions["Hoehe"];
        public double Thickness => Dimensions["Dicke"];
        public double RoundingRadius => Dimensions["Radius"];

        public ReroDimensions(IReadOnlyDictionary<string, double> dimensions, IReadOnlyDictionary<string, string> userProperties)
            : base(dimensions, userProperties)
        { }
    }
}
