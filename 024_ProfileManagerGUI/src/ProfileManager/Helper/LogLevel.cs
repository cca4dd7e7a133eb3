/*
 * Logging severities: None is the default value, then Warning, then Error.
 */
namespace ProfileManager.Helper
{
    internal enum LogLevel
    {
        None,
        Warning,
        Error
    }
}
