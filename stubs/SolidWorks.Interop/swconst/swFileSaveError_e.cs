// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swconst): values the code names; values are this stand-in's own.
namespace SolidWorks.Interop.swconst
{
    public enum swFileSaveError_e
    {
        swFileLockError = 1,
        swFileNameContainsAtSign = 2,
        swFileNameEmpty = 4,
        swFileSaveAsBadEDrawingsVersion = 8,
        swFileSaveAsDoNotOverwrite = 16,
        swFileSaveAsInvalidFileExtension = 32,
        swFileSaveAsNameExceedsMaxPathLength = 64,
        swFileSaveAsNotSupported = 128,
        swFileSaveFormatNotAvailable = 256,
        swFileSaveRequiresSavingReferences = 512,
        swReadOnlySaveError = 1024
    }
}
