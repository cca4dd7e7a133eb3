// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swconst): values the code names; values are this stand-in's own.
namespace SolidWorks.Interop.swconst
{
    public enum swPropertyManagerPageStatus_e
    {
        swPropertyManagerPage_Okay = 0,
        swPropertyManagerPageStatus_Okay = 0,
        swPropertyManagerPage_Success = 0,
        swPropertyManagerPageStatus_Succeeded = 0,
        swPropertyManagerPage_UnsupportedHandler = 1,
        swPropertyManagerPage_CreationFailure = 2,
        swPropertyManagerPage_NoDocument = 3
    }
}
