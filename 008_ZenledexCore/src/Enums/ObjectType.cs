using System;

namespace Zenledex.Core.Enums
{
    /// <summary>
    /// Unsupported is the default, so any object the wrapper cannot classify falls back to it; new
    /// kinds should be added at the end to keep stored values stable.
    /// </summary>
    public enum ObjectType
    {
        Unsupported,
        ArcEdge,
        Component,
        ConeFace,
        CylinderFace,
        EllipseEdge,
        Folder,
        LineEdge,
        PlaneFace,
        Axis,
        Plane,
        Point,
        Sketch,
        SketchArc,
        SketchContour,
        SketchLine,
        SketchPoint,
        SphereFace,
        SolidBody,
        TorusFace,
        Vertex,
        ExtrudeCut,
        SheetMetal,
        RevolveCut,
        Attribute,
    }
}
