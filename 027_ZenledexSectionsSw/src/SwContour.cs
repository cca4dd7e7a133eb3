/*
 * Turns a contour's segments, kept in order, into trimmed curves: each segment gets an arc or line
 * adapter by type, which then builds its curve with the given modeler.
 */
using Zenledex.Core.Sw;
using System;
using System.Linq;

namespace Zenledex.Sections.Sw
{
	public class SwContour
	{
		private readonly Contour contour;

		public SwContour(Contour contour)
		{
			this.contour = contour ?? throw new ArgumentNullException(nameof(contour));
		}

		public TrimmedCurve[] GetCurves(Modeler modeler)
		{
			if (modeler is null)
			{
				throw new ArgumentNullException(nameof(modeler));
			}

			// ToArray runs the lazy pipeline now, so any failure surfaces during this call.
			return this.contour.Segments
				.Select(s => this.LoadSegment(s))
				.Select(s => s.GetCurve(modeler))
				.ToArray();
		}

		private ISegment LoadSegment(Segment segment)
		{
			if (segment is Arc c)
			{
				return new SwArc(c);
			}
			else if (segment is Line l)
			{
				return new SwLine(l);
			}
			else
			{
				// Any segment that is neither Arc nor Line aborts the whole contour's conversion.
				throw new NotSupportedException();
			}
		}
	}
}
