// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swconst): values the code names; values are this stand-in's own.
namespace SolidWorks.Interop.swconst
{
    public enum swFileLoadError_e
    {
        swFileCriticalDataRepairError = 1,
        swFileRequiresRepairError = 2,
        swFileWithSameTitleAlreadyOpen = 4,
        swFutureVersion = 8,
        swGenericError = 16,
        swLiquidMachineDoc = 32,
        swLowResourcesError = 64,
        swNoDisplayData = 128,
        swFileNotFoundError = 256
    }
}
