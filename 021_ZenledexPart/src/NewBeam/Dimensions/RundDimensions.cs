/*
 * Width, Height and Diameter all read the "Durchmesser" entry, so this section always reports
 * equal width and height, looked up on each access.
 */
using System.Collections.Generic;


namespace Zenledex.Part.NewBeam.Dimensions
{
    public class RundDimensions : BeamDimensions
    {
        public override double Width => Dimensions["Durchmesser"];
        public override double Height => Dimensions["Durchmesser"];
        public double Diameter => Dimensions["Durchmesser"];

        public RundDimensions(IReadOnlyDictionary<string, double> dimensions, IReadOnlyDictionary<string, string> userProperties)
            : base(dimensions, userProperties)
        { }
    }
}
