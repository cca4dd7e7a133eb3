// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swconst): values the code names; values are this stand-in's own.
namespace SolidWorks.Interop.swconst
{
    public enum swActivateDocError_e
    {
        swActivateDocNoError = 0,
        swDocNeedsRebuildWarning = 1,
        swGenericActivateError = 2
    }
}
