/*
 * Dimension set with width B, height A, lips LippeA and LippeB, radius Biegeradius, thickness
 * Blechdicke and centroid values EX and EY. Every property uses the indexer, so each key must be
 * present when its property is read.
 */
using System.Collections.Generic;

namespace Zenledex.Part.Beams.Specific
{
	public class DimensionsLSheet : BaseBeamDimensions
	{
		public override double WidthInX => Dimensions["B"];
		public override double HeightInY => Dimensions["A"];
		public double LipA => Dimensions["LippeA"];
		public double LipB => Dimensions["LippeB"];
		public double Radius => Dimensions["Biegeradius"];
		public double Thickness => Dimensions["Blechdicke"];
		public double CentroidX => Dimensions["EX"];
		public double CentroidY => Dimensions["EY"];

		public DimensionsLSheet(IReadOnlyDictionary<string, double> dimensions, IReadOnlyDictionary<string, string> userProperties) : base(dimensions, userProperties)
		{
		}
	}
}
