/*
 * Maps the UDimensions dimension table onto properties. The required sizes read fixed keys
 * directly, and CentroidX overrides the base value with the "EX" entry. The hole, tracing, slope
 * and radius values go through GetOptionalDimension and are typed double? rather than double.
 */
using System.Collections.Generic;


namespace Zenledex.Part.NewBeam.Dimensions
{
    public class UDimensions : BeamDimensions
    {
        public override double Width => Dimensions["Breite"];
        public override double Height => Dimensions["Hoehe"];
        public double WebThickness => Dimensions["Stegdicke"];
        public double FlangeThickness => Dimensions["Flanschdicke"];
        public double InnerRadius => Dimensions["Radius"];
        public override double CentroidX => Dimensions["EX"];

        /// <summary> Holediameter </summary>
        public double? HoleDiameter => GetOptionalDimension("DL");
        /// <summary>
        /// TracingDimension and OldTracingDimension read separate keys, "W" and "W1", and are not
        /// combined here.
        /// </summary>
        public double? TracingDimension => GetOptionalDimension("W");
        public double? OldTracingDimension => GetOptionalDimension("W1");
        public double? Slope => GetOptionalDimension("Neigung");
        public double? OuterRadius => GetOptionalDimension("Aussenradius");
        public double? CornerRadius => GetOptionalDimension("Eckenradius");


        public UDimensions(IReadOnlyDictionary<string, double> dimensions, IReadOnlyDictionary<string, string> userProperties)
            : base(dimensions, userProperties)
        { }
    }
}
