/*
 * Dimension set whose width, height, web thickness and flange thickness are required keys read by
 * indexer. Optional values such as hole diameter, tracing dimensions, slope, flange measuring
 * position and radii are exposed through TryGet methods that return false when their key is
 * absent.
 */
using System.Collections.Generic;
using Zenledex.Core.ErrorHandling;

namespace Zenledex.Part.Beams.Specific
{
    public sealed class DimensionsI : BaseBeamDimensions
    {
        public override double WidthInX => Dimensions["Breite"];
        public override double HeightInY => Dimensions["Hoehe"];
        
        public double WebThickness => Dimensions["Stegdicke"];
        public double FlangeThickness => Dimensions["Flanschdicke"];

        public DimensionsI(IReadOnlyDictionary<string, double> dimensions, IReadOnlyDictionary<string, string> userProperties) : base(dimensions, userProperties)
        {
        }

        /// <summary>
        /// Each TryGet wraps TryGetValue, so the out value is 0 when the key is missing.
        /// TryGetOldTracingDim reads W1, separately from the W key read by TryGetTracingDim.
        /// </summary>
        public bool TryGetMaxHoleDiameter(out double value) => base.Dimensions.TryGetValue("DL", out value);
        public bool TryGetTracingDim(out double value) => base.Dimensions.TryGetValue("W", out value);
        public bool TryGetOldTracingDim(out double value) => base.Dimensions.TryGetValue("W1", out value);
        public bool TryGetSlope(out double value) => base.Dimensions.TryGetValue("Neigung", out value);
        public bool TryGetOuterRadius(out double value) => base.Dimensions.TryGetValue("Aussenradius", out value);
        public bool TryGetFlangeMeasuringPosition(out double value) => base.Dimensions.TryGetValue("FP", out value);
        public bool TryGetInnerRadius(out double value) => base.Dimensions.TryGetValue("Radius", out value);
    }
}
