// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swconst): values the code names; values are this stand-in's own.
namespace SolidWorks.Interop.swconst
{
    public enum swUserPreferenceIntegerValue_e
    {
        swSystemColorsSelectedItem1 = 0,
        swSystemColorsSelectedItem2 = 1,
        swSystemColorsSelectedItem3 = 2,
        swSystemColorsSelectedItem4 = 3
    }
}
