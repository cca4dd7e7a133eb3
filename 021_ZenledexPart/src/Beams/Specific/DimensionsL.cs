/*
 * Dimension set with width in X from B and height in Y from A, and with thickness, radius and the
 * EX and EY values read as required keys. Flange and web thickness use their own keys when present
 * and fall back to Dicke otherwise. Optional hole diameters, tracing dimensions and radii come
 * through TryGet methods.
 */
using System.Collections.Generic;

namespace Zenledex.Part.Beams.Specific
{
    public sealed class DimensionsL : BaseBeamDimensions
    {
        public override double WidthInX => Dimensions["B"];
        public override double HeightInY => Dimensions["A"];
        
        public double Thickness => Dimensions["Dicke"];
        public double InnerRadius => Dimensions["Radius"];
        public double ShortLeg => Dimensions["EX"];
        public double LongLeg => Dimensions["EY"];
        /// <summary>
        /// Example: a map with Dicke 8 and no Flanschdicke yields a FlangeThickness of 8; if
        /// Flanschdicke 10 is present, it yields 10.
        /// </summary>
        public double FlangeThickness => Dimensions.ContainsKey("Flanschdicke")? Dimensions["Flanschdicke"] : Dimensions["Dicke"];
        public double WebThickness => Dimensions.ContainsKey("Stegdicke") ? Dimensions["Stegdicke"] : Dimensions["Dicke"];

        public DimensionsL(IReadOnlyDictionary<string, double> dimensions, IReadOnlyDictionary<string, string> userProperties) : base(dimensions, userProperties)
        {
        }
        /// <summary>
        /// The numbered keys map to legs: DL1 and W3 serve the short-leg methods, and DL2, W1 and
        /// W2 serve the long-leg ones. A missing key returns false with value 0.
        /// </summary>
        public bool TryGetMaxHoleDiameterShortLeg(out double value) => base.Dimensions.TryGetValue("DL1", out value);
        public bool TryGetMaxHoleDiameterLongLeg(out double value) => base.Dimensions.TryGetValue("DL2", out value);
        public bool TryGetTracingDimLongLeg(out double value) => base.Dimensions.TryGetValue("W1", out value);
        public bool TryGetBigTracingDimLongLeg(out double value) => base.Dimensions.TryGetValue("W2", out value);
        public bool TryGetTracingDimShortLeg(out double value) => base.Dimensions.TryGetValue("W3", out value);
        public bool TryGetOuterRadius(out double value) => base.Dimensions.TryGetValue("Aussenradius", out value);
        public bool TryGetOuterCornerRadius(out double value) => base.Dimensions.TryGetValue("Eckenradius", out value);
    }
}
