/*
 * Dimension set with width in X from Breite and height in Y from Dicke. Any other key is reachable
 * only through AllDimension.
 */
using System.Collections.Generic;
using Zenledex.Core.ErrorHandling;

namespace Zenledex.Part.Beams.Specific
{
	public sealed class DimensionsFL : BaseBeamDimensions
	{
		public override double WidthInX => Dimensions["Breite"];
		public override double HeightInY => Dimensions["Dicke"];
		
		public DimensionsFL(IReadOnlyDictionary<string, double> dimensions, IReadOnlyDictionary<string, string> userProperties) : base(dimensions, userProperties)
		{
		}
	}
}
