/*
 * Classifies model objects as IModelObject.GetObjectType reports them. Unsupported comes first, so
 * it is the default value. Every member after RoundExtrude is an alias that repeats a value above
 * it, so ExtrudedCut, FtExtrudedCut and EXTRUDE_CUT all compare equal to ExtrudeCut. A switch with
 * case labels for both an alias and its target will not compile.
 */
using System;

namespace Zenledex.Core.Enums
{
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
        Edge,
        Face,
        Root,
        Surface,
        Digitized,
        ExtrudeFace,
        SurfaceFace,
        FilletFace,
        ChamferFace,
        ChamferExtrude,
        Chamfer,
        ExtrudeOffset,
        Extrude,
        FilletRound,
        RoundExtrude,

        // Other spellings of the members above (007, 029).
        ExtrudedCut = ExtrudeCut,
        FtExtrudedCut = ExtrudeCut,
        EXTRUDE_CUT = ExtrudeCut,
        FeatureFolder = Folder,
        RefAxis = Axis,
        RefPlane = Plane,
        RefPoint = Point,
        Solid = SolidBody,
        Body = SolidBody,
        /// <summary>
        /// Line maps to SketchLine, not LineEdge, and Contour maps to SketchContour.
        /// </summary>
        Line = SketchLine,
        Contour = SketchContour,
    }
}
