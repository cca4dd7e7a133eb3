// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swconst): values the code names; values are this stand-in's own.
namespace SolidWorks.Interop.swconst
{
    public enum swSetValueReturnStatus_e
    {
        swSetValue_DrivenDimension = 0,
        swSetValue_FrozenFeatureOwner = 1,
        swSetValue_InvalidValue = 2,
        swSetValue_Successful = 3
    }
}
