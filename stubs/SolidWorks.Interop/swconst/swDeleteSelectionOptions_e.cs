// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swconst): values the code names; values are this stand-in's own.
namespace SolidWorks.Interop.swconst
{
    public enum swDeleteSelectionOptions_e
    {
        swDelete_Absorbed = 1,
        swDelete_Children = 2
    }
}
