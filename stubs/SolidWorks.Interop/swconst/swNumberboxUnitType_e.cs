// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swconst): values the code names; values are this stand-in's own.
namespace SolidWorks.Interop.swconst
{
    public enum swNumberboxUnitType_e
    {
        swNumberBox_Angle = 0,
        swNumberBox_Length = 1,
        swNumberBox_UnitlessDouble = 2,
        swNumberBox_UnitlessInteger = 3
    }
}
