// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swconst): values the code names; values are this stand-in's own.
namespace SolidWorks.Interop.swconst
{
    public enum swPropertyManagerPageCursors_e
    {
        swPropertyManagerPageCursors_Advance = 0,
        swPropertyManagerPageCursors_Okay = 1,
        swPropertyManagerPageCursors_Arrow = 2,
        swPropertyManagerPageCursors_DecisionPoint = 3,
        swPropertyManagerPageCursors_OnSelectedEntity = 4,
        swPropertyManagerPageCursors_Pointer = 5,
        swPropertyManagerPageCursors_SketchEntity = 6
    }
}
