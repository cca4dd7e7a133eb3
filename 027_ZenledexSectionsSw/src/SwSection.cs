/*
 * Turns a section into a jagged array of trimmed curves, one inner array per contour in contour
 * order, each built by a contour adapter with the same modeler.
 */
using Zenledex.Core.Sw;
using System;
using System.Linq;

namespace Zenledex.Sections.Sw
{
	public class SwSection
	{
		private readonly Section section;

		public SwSection(Section section)
		{
			this.section = section ?? throw new ArgumentNullException(nameof(section));
		}

		public TrimmedCurve[][] GetCurves(Modeler modeler)
		{
			if (modeler is null)
			{
				throw new ArgumentNullException(nameof(modeler));
			}

			return this.section.Contours
				.Select(c => new SwContour(c))
				.Select(c => c.GetCurves(modeler))
				.ToArray();
		}
	}
}
