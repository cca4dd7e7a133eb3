/*
 * Sketch segment kinds; the aliases on the last line reuse the values of Line, Arc, Text and
 * Ellipse.
 */
namespace Zenledex.Core.Wrapper.Sketches
{
    public enum SegmentType
    {
        None, Line, Arc, Spline, Parabola, Ellipse, Text, Circle, Plane, swSketchPOINT,
        LINE = Line, ARC = Arc, sketchTEXT = Text, swSketchTEXT = Text, swSketchELLIPSE = Ellipse
    }
}
