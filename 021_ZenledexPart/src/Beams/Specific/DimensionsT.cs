/*
 * Gives a T profile's dimensions. Width, height, web and flange thickness, inner radius and the EY
 * centroid are read through the indexer, so each of these entries must be present. Each TryGet
 * method reads one optional key and returns false when it is absent.
 */
using System.Collections.Generic;

namespace Zenledex.Part.Beams.Specific
{
    public sealed class DimensionsT : BaseBeamDimensions
    {
        public override double WidthInX => Dimensions["Breite"];
        public override double HeightInY => Dimensions["Hoehe"];

        public double WebThickness => Dimensions["Stegdicke"];
        public double FlangeThickness => Dimensions["Flanschdicke"];
        public double InnerRadius => Dimensions["Radius"];

        /// <summary>
        /// Read from the "EY" entry; like the other indexed properties, it throws
        /// KeyNotFoundException when the entry is missing.
        /// </summary>
        public double VerticalCentroid => Dimensions["EY"];

        public DimensionsT(IReadOnlyDictionary<string, double> dimensions,
            IReadOnlyDictionary<string, string> userProperties)
            : base(dimensions, userProperties)
        {
        }

        /// <summary>
        /// Following TryGetValue, value is 0 when the key is absent; check the result before using
        /// it. The other TryGet methods behave the same.
        /// </summary>
        public bool TryGetMaxHoleDiameter(out double value)
        {
            return Dimensions.TryGetValue("DL", out value);
        }

        public bool TryGetFlangeTracingDim(out double value)
        {
            return Dimensions.TryGetValue("W1", out value);
        }

        public bool TryGetWebTracingDim(out double value)
        {
            return Dimensions.TryGetValue("W2", out value);
        }

        public bool TryGetInnerFlangeSlope(out double value)
        {
            return Dimensions.TryGetValue("Neigung", out value);
        }

        public bool TryGetWebSlope(out double value)
        {
            return Dimensions.TryGetValue("Innenneigung", out value);
        }

        public bool TryGetOuterRadius(out double value)
        {
            return Dimensions.TryGetValue("Aussenradius", out value);
        }

        public bool TryGetWebRadius(out double value)
        {
            return Dimensions.TryGetValue("Stegradius", out value);
        }

        public bool TryGetFlangeMeasuringPosition(out double value)
        {
            return Dimensions.TryGetValue("FP", out value);
        }

        public bool TryGetWebMeasuringPosition(out double value)
        {
            return Dimensions.TryGetValue("SP", out value);
        }
    }
}
