// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swconst): values the code names; values are this stand-in's own.
namespace SolidWorks.Interop.swconst
{
    public enum swMassPropertiesStatus_e
    {
        swMassPropertiesStatus_NoBody = 0,
        swMassPropertiesStatus_OK = 1
    }
}
