using System.Diagnostics;

namespace ProfileManager
{
    /// <summary>
    /// Writes the access layer's messages to the trace listeners, prefixed by their level.
    /// </summary>
    internal static class Log
    {
        public static void Write(string message, LogLevel level = LogLevel.None)
        {
            Trace.WriteLine($"{level}: {message}", "ProfileManagerServiceAccess");
        }
    }
}
