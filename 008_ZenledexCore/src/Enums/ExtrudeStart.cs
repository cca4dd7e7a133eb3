/*
 * Start conditions for an extrusion; ICutParams.Start picks one of these for a cut.
 */
namespace Zenledex.Core.Enums
{
    public enum ExtrudeStart
    {
        SketchPlane,
        Surface,
        Vertex,
        Offset
    }
}
