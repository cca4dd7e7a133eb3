/*
 * Contract for turning one segment into a trimmed curve through a modeler.
 */
using Zenledex.Core.Sw;

namespace Zenledex.Sections.Sw
{
	public interface ISegment
	{
		TrimmedCurve GetCurve(Modeler modeler);
	}
}
