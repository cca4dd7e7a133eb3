// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swconst): values the code names; values are this stand-in's own.
namespace SolidWorks.Interop.swconst
{
    public enum swMateAlign_e
    {
        swMateAlignALIGNED = 0,
        swMateAlignANTI_ALIGNED = 1,
        swMateAlignCLOSEST = 2
    }
}
