/*
 * Enumerations for polygon offsetting: the side of an edge, how corners are joined, and how closed
 * or open paths end.
 */
namespace Zenledex.FacadeLibrary.Geometry
{
    internal enum EdgeSide
    {
        esLeft,
        esRight
    };

    public enum JoinType
    {
        jtSquare,
        jtRound,
        jtMiter
    };

    public enum EndType
    {
        etClosedPolygon,
        etClosedLine,
        etOpenButt,
        etOpenSquare,
        etOpenRound
    };
}
