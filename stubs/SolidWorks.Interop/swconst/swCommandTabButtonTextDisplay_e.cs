// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swconst): values the code names; values are this stand-in's own.
namespace SolidWorks.Interop.swconst
{
    public enum swCommandTabButtonTextDisplay_e
    {
        swCommandTabButton_NoText = 1,
        swCommandTabButton_TextBelow = 2,
        swCommandTabButton_TextHorizontal = 4
    }
}
