/*
 * Severity levels passed to Log.Write, numbered from None upward to Error.
 */
namespace ProfileManager
{
    internal enum LogLevel
    {
        None = 0,
        Warning = 1,
        Error = 2,
    }
}
