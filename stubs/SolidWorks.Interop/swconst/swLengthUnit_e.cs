// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swconst): values the code names; values are this stand-in's own.
namespace SolidWorks.Interop.swconst
{
    public enum swLengthUnit_e
    {
        swANGSTROM = 0,
        swCM = 1,
        swFEET = 2,
        swFEETINCHES = 3,
        swINCHES = 4,
        swMETER = 5,
        swMICRON = 6,
        swMIL = 7,
        swMM = 8,
        swNANOMETER = 9,
        swUIN = 10
    }
}
