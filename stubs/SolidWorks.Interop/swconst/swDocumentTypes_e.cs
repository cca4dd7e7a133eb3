// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swconst): values the code names; values are this stand-in's own.
namespace SolidWorks.Interop.swconst
{
    public enum swDocumentTypes_e
    {
        swDocNONE = 0,
        swDocPART = 1,
        swDocASSEMBLY = 2,
        swDocDRAWING = 3,
        swDocSDM = 4,
        swDocLAYOUT = 5,
        swDocIMPORTED_PART = 6,
        swDocIMPORTED_ASSEMBLY = 7
    }
}
