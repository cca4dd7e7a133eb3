/*
 * Status codes for the remote joint database, from Ok through DuplicateEntry, 0 to 8.
 */
namespace Zenledex.Alu
{
  public enum RemoteJointDbStatus
  {
    Ok,
    Inaccessible,
    AccessDenied,
    Locked,
    FutureVersion,
    Broken,
    NotInitialized,
    IoError,
    DuplicateEntry,
    /// <summary>
    /// Each alias below shares its target's value, so DatabaseLocked, ExclusiveAccessRequired and
    /// Locked are all 3, and a switch can list only one of them.
    /// </summary>
    Okay = Ok,
    Success = Ok,
    DirectoryNotFound = Inaccessible,
    Unreachable = Inaccessible,
    RemoteUnreachable = Inaccessible,
    FileDoesNotExist = Inaccessible,
    ReadOnlyDirectory = AccessDenied,
    WriteAccessDenied = AccessDenied,
    NoWriteAccess = AccessDenied,
    InitWriteAccessDenied = AccessDenied,
    DatabaseLocked = Locked,
    ExclusiveAccessRequired = Locked,
    DatabaseVersionNewer = FutureVersion,
    DatabaseCorrupt = Broken,
    NotConnectedDirectory = Broken,
    DatabaseVersionOlder = NotInitialized,
    Uninitialized = NotInitialized,
    Reinit = NotInitialized,
    InitIoError = IoError,
    ItemAlreadyPresent = DuplicateEntry,
    Conflict = DuplicateEntry,
  }
}
