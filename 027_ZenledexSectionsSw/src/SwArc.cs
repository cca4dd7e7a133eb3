/*
 * Wraps an arc segment and has the modeler build a trimmed arc from its center, axis, radius,
 * start and end points and direction flag.
 */
using Zenledex.Core.Sw;
using System;

namespace Zenledex.Sections.Sw
{
	public class SwArc : ISegment
	{
		private readonly Arc arc;

		public SwArc(Arc arc)
		{
			// A null arc is rejected here, so GetCurve never reads a null field.
			this.arc
				= arc
				?? throw new ArgumentNullException(nameof(arc));
		}

		public TrimmedCurve GetCurve(Modeler modeler)
		{
			if (modeler is null)
			{
				throw new ArgumentNullException(nameof(modeler));
			}

			return modeler.CreateTrimmedArc(
				this.arc.CenterPoint,
				this.arc.Axis,
				this.arc.Radius,
				this.arc.StartPoint,
				this.arc.EndPoint,
				this.arc.NegativeDirection);
		}
	}
}
