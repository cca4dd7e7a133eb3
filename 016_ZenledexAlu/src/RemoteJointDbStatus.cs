namespace Zenledex.Alu
{
  /// <summary>
  /// Result of accessing the remote joint catalogue; Ok means success.
  /// </summary>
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
  }
}
