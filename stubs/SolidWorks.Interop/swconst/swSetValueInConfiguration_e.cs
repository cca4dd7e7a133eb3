// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swconst): values the code names; values are this stand-in's own.
namespace SolidWorks.Interop.swconst
{
    public enum swSetValueInConfiguration_e
    {
        swSetValue_InAllConfigurations = 0,
        swSetValue_InThisConfiguration = 1
    }
}
