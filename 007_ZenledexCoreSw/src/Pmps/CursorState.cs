using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Sw.Pmps
{
    /// <summary>
    /// Cursor shown while a page is open; the values are the host's <see cref="swPropertyManagerPageCursors_e"/>.
    /// </summary>
    public enum CursorState
    {
        Arrow = (int)swPropertyManagerPageCursors_e.swPropertyManagerPageCursors_Arrow,
        DecisionPoint = (int)swPropertyManagerPageCursors_e.swPropertyManagerPageCursors_DecisionPoint,
        OnSelectedEntity = (int)swPropertyManagerPageCursors_e.swPropertyManagerPageCursors_OnSelectedEntity,
        Pointer = (int)swPropertyManagerPageCursors_e.swPropertyManagerPageCursors_Pointer,
        SketchEntity = (int)swPropertyManagerPageCursors_e.swPropertyManagerPageCursors_SketchEntity
    }
}
