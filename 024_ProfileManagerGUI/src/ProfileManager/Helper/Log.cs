using System.Diagnostics;

namespace ProfileManager.Helper
{
    /// <summary>
    /// Writes the GUI's messages to the trace listeners, prefixed by their level.
    /// </summary>
    internal static class Log
    {
        /// <summary>Returns the line written.</summary>
        public static string Write(string message, LogLevel level = LogLevel.None)
        {
            string line = $"{level}: {message}";
            Trace.WriteLine(line, "ProfileManager.GUI");
            return line;
        }
    }
}
