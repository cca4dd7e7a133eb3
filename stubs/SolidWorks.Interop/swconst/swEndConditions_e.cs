// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swconst): values the code names; values are this stand-in's own.
namespace SolidWorks.Interop.swconst
{
    public enum swEndConditions_e
    {
        swEndCondBlind = 0,
        swEndCondMidPlane = 1,
        swEndCondOffsetFromSurface = 2,
        swEndCondThroughAll = 3,
        swEndCondThroughAllBoth = 4,
        swEndCondThroughNext = 5,
        swEndCondUpToBody = 6,
        swEndCondUpToNext = 7,
        swEndCondUpToSelection = 8,
        swEndCondUpToSurface = 9,
        swEndCondUpToVertex = 10
    }
}
