// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swconst): values the code names; values are this stand-in's own.
namespace SolidWorks.Interop.swconst
{
    public enum swPropertyManagerPageCloseReasons_e
    {
        swPropertyManagerPageClose_UnknownReason = 0,
        swPropertyManagerPageClose_Okay = 1,
        swPropertyManagerPageClose_Cancel = 2,
        swPropertyManagerPageClose_Apply = 3
    }
}
