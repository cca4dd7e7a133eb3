/*
 * Appends timestamped, level-tagged lines to two text files in a "log" folder under the current
 * directory. Eight flags fixed at construction decide which level methods write, while InstallLog
 * always writes. Every write goes through Write, which creates the folder first and swallows I/O
 * and access errors. ShowInstallLog reports a failed Notepad launch through Error, so that report
 * also depends on the error flag.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace VeltaRio
{
    /// <summary>
    /// Writes the program log (log\VeltaRio.log) and the install log (log\Install.log) below the
    /// current directory. Each kind of entry is switched on or off by the flags from the vars table.
    /// </summary>
    public class LogHandler
    {
        /// <summary>
        /// Set once in the constructor; a false flag turns its level method into a no-op.
        /// </summary>
        readonly bool nxDebug, swDebug, nxError, swError, error, warn, info, debug;

        /// <summary>
        /// Relative path, resolved against the current directory at each write, so a changed
        /// working directory writes elsewhere.
        /// </summary>
        public string LogFile { get; } = Path.Combine("log", "VeltaRio.log");

        public string InstallLogFile { get; } = Path.Combine("log", "Install.log");

        public LogHandler(bool nxDebugLogging, bool swDebugLogging, bool nxErrorLogging, bool swErrorLogging,
            bool errorDebug, bool warnDebug, bool infoDebug, bool debugDebug)
        {
            nxDebug = nxDebugLogging; swDebug = swDebugLogging; nxError = nxErrorLogging; swError = swErrorLogging;
            error = errorDebug; warn = warnDebug; info = infoDebug; debug = debugDebug;
        }

        public void Debug(object message) { if (debug) Write(LogFile, "DEBUG", message); }

        public void Info(object message) { if (info) Write(LogFile, "INFO", message); }

        public void Warn(object message) { if (warn) Write(LogFile, "WARN", message); }

        public void Error(object message) { if (error) Write(LogFile, "ERROR", message); }

        public void NXDebug(object message) { if (nxDebug) Write(LogFile, "NX DEBUG", message); }

        public void NXError(object message) { if (nxError) Write(LogFile, "NX ERROR", message); }

        public void SWDebug(object message) { if (swDebug) Write(LogFile, "SW DEBUG", message); }

        public void SWError(object message) { if (swError) Write(LogFile, "SW ERROR", message); }

        public void InstallLog(string message) { Write(InstallLogFile, "INSTALL", message); }

        /// <summary>Opens the install log in the text editor.</summary>
        public void ShowInstallLog()
        {
            try
            {
                Process.Start("notepad.exe", Path.GetFullPath(InstallLogFile));
            }
            catch (Exception e)
            {
                Error(e);
            }
        }

        static void Write(string file, string level, object message)
        {
            try
            {
                // Creating a folder that already exists does nothing, so this can run before every
                // append.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
                // The invariant culture keeps the timestamp as yyyy-MM-dd HH:mm:ss whatever the
                // user's locale; a null message is formatted as empty text.
                File.AppendAllText(file, string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss} {1}: {2}{3}",
                    DateTime.Now, level, message, Environment.NewLine));
            }
            catch (IOException)
            {
                // a log that cannot be written must not stop the installer
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
