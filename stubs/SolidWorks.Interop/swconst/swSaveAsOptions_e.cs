// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swconst): values the code names; values are this stand-in's own.
namespace SolidWorks.Interop.swconst
{
    public enum swSaveAsOptions_e
    {
        swSaveAsOptions_Copy = 1,
        swSaveAsOptions_SaveReferenced = 2,
        swSaveAsOptions_Silent = 4
    }
}
