/*
 * Names the end conditions of an extrusion; ICutParams holds two of them, one per direction.
 */
namespace Zenledex.Core.Enums
{
    public enum ExtrudeEnd
    {
        Blind,
        ThroughAll,
        OffsetFromSurface,
        MidPlane,
        UpToBody,
        ThroughAllBoth,
        UpToSelection,
        UpToNext,
        ThroughNext,
        ToNextGeometry
    }
}
