/*
 * As in RundDimensions, Width, Height and Diameter all read "Durchmesser", so width equals height;
 * Thickness adds the "Dicke" entry, read on each access.
 */
using System.Collections.Generic;


namespace Zenledex.Part.NewBeam.Dimensions
{
    public class RuroDimensions : BeamDimensions
    {
        public override double Width => Dimensions["Durchmesser"];
        public override double Height => Dimensions["Durchmesser"];
        public double Diameter => Dimensions["Durchmesser"];
        public double Thickness => Dimensions["Dicke"];

        public RuroDimensions(IReadOnlyDictionary<string, double> dimensions, IReadOnlyDictionary<string, string> userProperties)
            : base(dimensions, userProperties)
        { }

    }
}
