/*
 * Dimension set with width Breite, height Hoehe, one lip Lippe, radius Biegeradius, thickness
 * Blechdicke and a single centroid value EX; unlike DimensionsLSheet, it has no EY property.
 */
using System.Collections.Generic;

namespace Zenledex.Part.Beams.Specific
{
	public class DimensionsUSheet : BaseBeamDimensions
	{
		public override double WidthInX => Dimensions["Breite"];
		public override double HeightInY => Dimensions["Hoehe"];
		public double Lip => Dimensions["Lippe"];
		public double Radius => Dimensions["Biegeradius"];
		public double Thickness => Dimensions["Blechdicke"];
		public double CentroidX => Dimensions["EX"];

		public DimensionsUSheet(IReadOnlyDictionary<string, double> dimensions, IReadOnlyDictionary<string, string> userProperties) : base(dimensions, userProperties)
		{
		}
	}
}
