// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swconst): values the code names; values are this stand-in's own.
namespace SolidWorks.Interop.swconst
{
    public enum swPropertyManagerPageOptions_e
    {
        swPropertyManagerOptions_CancelButton = 1,
        swPropertyManagerOptions_CanEscapeCancel = 2,
        swPropertyManagerOptions_HandleKeystrokes = 4,
        swPropertyManagerOptions_LockedPage = 8,
        swPropertyManagerOptions_OkayButton = 16,
        swPropertyManagerOptions_PushpinButton = 32
    }
}
