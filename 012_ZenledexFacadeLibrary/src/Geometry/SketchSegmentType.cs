/*
 * Kind of sketch segment. None is the zero default, followed by line segment and arc.
 */
namespace Zenledex.FacadeLibrary.Geometry
{
    public enum SketchSegmentType
    {
        None = 0,
        LineSegment = 1,
        Arc = 2
    }
}
