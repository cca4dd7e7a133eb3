// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swconst): values the code names; values are this stand-in's own.
namespace SolidWorks.Interop.swconst
{
    public enum swHandleActiveXCreationFailure_e
    {
        swHandleActiveXCreationFailure_Cancel = 0,
        swHandleActiveXCreationFailure_Continue = 1,
        swHandleActiveXCreationFailure_Retry = 2
    }
}
