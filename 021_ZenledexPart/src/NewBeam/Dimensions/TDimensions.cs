using System.Collections.Generic;


namespace Zenledex.Part.NewBeam.Dimensions
{
    /// <summary>
    /// T section; the required dimensions throw when absent, while the optional ones come from
    /// GetOptionalDimension and may be null.
    /// </summary>
    public class TDimensions : BeamDimensions
    {
        public override double Width => Dimensions["Breite"];
        public override double Height => Dimensions["Hoehe"];
        public double WebThickness => Dimensions["Stegdicke"];
        public double FlangeThickness => Dimensions["Flanschdicke"];
        public double InnerRadius => Dimensions["Radius"];
        /// <summary>
        /// The T section overrides only the Y centroid, since the EY key holds its offset along the
        /// height.
        /// </summary>
        public override double CentroidY => Dimensions["EY"];

        /// <summary> Holediameter </summary>
        public double? HoleDiameter => GetOptionalDimension("DL");
        /// <summary> Distance of the bent starting edge </summary>
        public double? FlangeTracingDimension => GetOptionalDimension("W1");
        /// <summary>
        /// Tracing distance measured on the web, paired with the flange value under key W1.
        /// </summary>
        public double? WebTracingDim => GetOptionalDimension("W2");
        public double? FlangeSlope => GetOptionalDimension("Neigung");
        public double? WebSlope => GetOptionalDimension("Innenneigung");
        public double? OuterRadius => GetOptionalDimension("Aussenradius");
        public double? WebRadius => GetOptionalDimension("Stegradius");
        /// <summary>Distance between the break edges of the flange, or the reference edge</summary>
        public double? FlangeMeasurePosition => GetOptionalDimension("FP");
        /// <summary>Distance between the break edges of the web</summary>
        public double? WebMeasurePosition => GetOptionalDimension("WP");

        /// <summary>
        /// The values are held by the base class and read on each property access, not when the
        /// object is built.
        /// </summary>
        public TDimensions(IReadOnlyDictionary<string, double> dimensions, IReadOnlyDictionary<string, string> userProperties)
            : base(dimensions, userProperties)
        { }
    }
}
