/*
 * Dimension set whose width in X is derived from wave count, wave width and overlap rather than
 * read from a single key.
 */
using System.Collections.Generic;

namespace Zenledex.Part.Beams.Specific
{
    public class DimensionsWB : BaseBeamDimensions
    {
        /// <summary>
        /// Example: Breite 0.2, D1 0.004, D2 0.01 and D3 0.02 give a WaveCount of 4 and a width of
        /// 0.2 × 4 + 0.03 = 0.83.
        /// </summary>
        public override double WidthInX => WaveWidth * WaveCount + Overlap;

        public override double HeightInY => Dimensions["Hoehe"];
        
        public double Overlap => Dimensions["D2"] + Dimensions["D3"];
        
        /// <summary>
        /// The count is D1 times 1000 truncated toward zero by the int cast. So 0.004 gives 4, but
        /// a value slightly below it, such as 0.0039999, gives 3.
        /// </summary>
        public int WaveCount => (int)(Dimensions["D1"] * 1000);
        
        public double WaveWidth => Dimensions["Breite"];

        public DimensionsWB(IReadOnlyDictionary<string, double> dimensions, IReadOnlyDictionary<string, string> userProperties) : base(dimensions, userProperties)
        {
        }
    }
}
