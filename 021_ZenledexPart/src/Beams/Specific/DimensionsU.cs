/*
 * Gives a U profile's dimensions. Width, height, web and flange thickness, inner radius and the EX
 * centroid are required and read through the indexer. The rest are optional TryGet lookups that
 * return false, with value 0, when their key is absent.
 */
using System.Collections.Generic;

namespace Zenledex.Part.Beams.Specific
{
    public sealed class DimensionsU : BaseBeamDimensions
    {
        public override double WidthInX => Dimensions["Breite"];
        public override double HeightInY => Dimensions["Hoehe"];

        public double WebThickness => Dimensions["Stegdicke"];
        public double FlangeThickness => Dimensions["Flanschdicke"];
        public double InnerRadius => Dimensions["Radius"];

        public double HorizontalCentroid => Dimensions["EX"];

        public DimensionsU(IReadOnlyDictionary<string, double> dimensions,
                 IReadOnlyDictionary<string, string> userProperties)
            : base(dimensions, userProperties)
        {
        }

        public bool TryGetMaxHoleDiameter(out double value)
        {
            return Dimensions.TryGetValue("DL", out value);
        }

        /// <summary>
        /// Reads "W"; TryGetOldTracingDim reads the separate key "W1", so the two can differ or
        /// exist independently.
        /// </summary>
        public bool TryGetTracingDim(out double value)
        {
            return Dimensions.TryGetValue("W", out value);
        }

        public bool TryGetOldTracingDim(out double value)
        {
            return Dimensions.TryGetValue("W1", out value);
        }

        public bool TryGetSlope(out double value)
        {
            return Dimensions.TryGetValue("Neigung", out value);
        }

        public bool TryGetOuterRadius(out double value)
        {
            return Dimensions.TryGetValue("Aussenradius", out value);
        }

        public bool TryGetCornerRadius(out double value)
        {
            return Dimensions.TryGetValue("Eckenradius", out value);
        }
    }
}
