// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swconst): values the code names; values are this stand-in's own.
namespace SolidWorks.Interop.swconst
{
    public enum swSheetMetalOverrideDefaultParameters_e
    {
        swSheetMetalOverrideDefaultParameters_Thickness = 0,
        swSheetMetalOverrideDefaultParameters_Radius = 1
    }
}
