using System.Collections.Generic;

namespace Zenledex.Part.Beams.Specific
{
	/// <summary>
	/// Dimension set whose width in X is twice B, so B 60 gives 120. Height comes from Hoehe, and
	/// lip, radius and thickness are read by indexer.
	/// </summary>
	public class DimensionsZSheet : BaseBeamDimensions
	{
		public override double WidthInX => 2d * Dimensions["B"];
		public override double HeightInY => Dimensions["Hoehe"];
		public double Lip => Dimensions["Lippe"];
		public double Radius => Dimensions["Biegeradius"];
		public double Thickness => Dimensions["Blechdicke"];
		
		public DimensionsZSheet(IReadOnlyDictionary<string, double> dimensions, IReadOnlyDictionary<string, string> userProperties) : base(dimensions, userProperties)
		{
		}
	}
}
