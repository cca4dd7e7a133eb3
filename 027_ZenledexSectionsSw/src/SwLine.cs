/*
 * Wraps a line segment and has the modeler build a trimmed line between its start and end points.
 */
using Zenledex.Core.Sw;
using System;

namespace Zenledex.Sections.Sw
{
	public class SwLine : ISegment
	{
		private readonly Line line;

		public SwLine(Line line)
		{
			this.line
				= line
				?? throw new ArgumentNullException(nameof(line));
		}

		public TrimmedCurve GetCurve(Modeler modeler)
		{
			// A null modeler fails early, before the line is read.
			if (modeler is null)
			{
				throw new ArgumentNullException(nameof(modeler));
			}

			return modeler.CreateTrimmedLine(
				this.line.StartPoint,
				this.line.EndPoint);
		}
	}
}
