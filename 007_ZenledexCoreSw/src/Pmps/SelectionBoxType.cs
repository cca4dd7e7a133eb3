namespace Zenledex.Core.Sw.Pmps
{
    /// <summary>
    /// Object types a selection box accepts; mapped to the host's selection types in <see cref="Selectionbox.SetFilter"/>.
    /// </summary>
    public enum SelectionBoxType
    {
        Axis,
        BodyFeature,
        Component,
        ComponentDontOverride,
        Edge,
        Face,
        Folder,
        Plane,
        Point,
        Sketch,
        SketchContour,
        SketchPoint,
        SketchSegment,
        SolidBody,
        SolidBodyFirst,
        Vertex,
        Bodies = SolidBody,
        Sketches = Sketch,
        FLAT_FACES = Face,
        Feature = BodyFeature,
        CUT_EXTRUDE = BodyFeature
    }
}
