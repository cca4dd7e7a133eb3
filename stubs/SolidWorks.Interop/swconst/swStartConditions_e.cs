// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swconst): values the code names; values are this stand-in's own.
namespace SolidWorks.Interop.swconst
{
    public enum swStartConditions_e
    {
        swStartOffset = 0,
        swStartSketchPlane = 1,
        swStartSurface = 2,
        swStartVertex = 3
    }
}
