// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swconst): values the code names; values are this stand-in's own.
namespace SolidWorks.Interop.swconst
{
    public enum swPropMgrPageNumberBoxStyle_e
    {
        swPropMgrPageNumberBoxStyle_NoScrollArrows = 1,
        swPropMgrPageNumberBoxStyle_Slider = 2
    }
}
