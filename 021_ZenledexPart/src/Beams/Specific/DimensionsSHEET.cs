/*
 * Dimension set that, unlike the others here, reads the English keys Width and Height for its
 * width in X and height in Y. A missing key throws on access.
 */
using System.Collections.Generic;

namespace Zenledex.Part.Beams.Specific
{
    public class DimensionsSHEET : BaseBeamDimensions
    {
        public override double WidthInX => Dimensions["Width"];
        public override double HeightInY => Dimensions["Height"];
        
        public DimensionsSHEET(IReadOnlyDictionary<string, double> dimensions, IReadOnlyDictionary<string, string> userProperties) : base(dimensions, userProperties)
        {
        }
    }
}
