/*
 * Serializable joint line: a line segment with an under overlap, a settable over overlap, a cut
 * flag, display text and a perpendicularity flag.
 */
using Zenledex.FacadeLibrary.Geometry;

namespace Zenledex.FacadeLibrary.Facade.Interface
{
    public interface IJointLine : ISerializable
    {
        LineSegment Line { get; }
        double OverlapUnder { get; }
        double OverlapOver { get; set; }
        bool IsCreateCut { get; set; }
        string Displaystring { get; }
        bool IsPerpendicularToLine { get; }
    }
}
