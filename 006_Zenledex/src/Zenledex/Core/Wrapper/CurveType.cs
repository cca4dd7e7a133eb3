/*
 * Curve kinds; aliases such as LINE, line_seg and Arc reuse Line's or Circle's value.
 */
namespace Zenledex.Core.Wrapper
{
    public enum CurveType
    {
        Line, Circle, Ellipse, BSpline, Foreign,
        LINE = Line, line = Line, line_seg = Line, Arc = Circle, ARC = Circle
    }
}
