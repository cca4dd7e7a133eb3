// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swconst): values the code names; values are this stand-in's own.
namespace SolidWorks.Interop.swconst
{
    public enum swHandleWindowFromHandleCreationFailure_e
    {
        swHandleWindowFromHandleCreationFailure_Cancel = 0,
        swHandleWindowFromHandleCreationFailure_Continue = 1,
        swHandleWindowFromHandleCreationFailure_Retry = 2
    }
}
