// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swconst): values the code names; values are this stand-in's own.
namespace SolidWorks.Interop.swconst
{
    public enum swEditPartCommandStatus_e
    {
        swEditPartAsmMustBeSaved = 0,
        swEditPartCompMustBeResolved = 1,
        swEditPartCompMustBeSelected = 2,
        swEditPartCompMustHaveWriteAccess = 3,
        swEditPartCompNotPositioned = 4
    }
}
