// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swconst): values the code names; values are this stand-in's own.
namespace SolidWorks.Interop.swconst
{
    public enum swDisplayBodyError_e
    {
        swDisplayBodyError_InvalidComponent = 0,
        swDisplayBodyError_NoBody = 1,
        swDisplayBodyError_NoError = 2,
        swDisplayBodyError_NoPart = 3
    }
}
