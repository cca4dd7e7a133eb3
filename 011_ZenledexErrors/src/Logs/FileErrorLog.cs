/*
 * Appends timestamped exception entries to "<name>.log" inside a given folder, creating the folder
 * when it is missing. Arguments are checked in the constructor; write failures are passed on to
 * FallbackErrorLog.
 */
using System;
using System.Globalization;
using System.IO;

namespace Zenledex.Errors.Logs
{
    public class FileErrorLog : IHandleException
    {
        private readonly DirectoryInfo folder;
        private readonly FileInfo file;

        public FileErrorLog(DirectoryInfo folder, string name)
        {
            this.folder = folder ?? throw new ArgumentNullException(nameof(folder));

            // A null name throws ArgumentNullException; an empty or whitespace-only name throws
            // ArgumentException.
            if (string.IsNullOrWhiteSpace(name))
            {
                if (name == null) throw new ArgumentNullException(nameof(name));
                throw new ArgumentException("The name is empty or contains only whitespace.");
            }

            if (name.IndexOfAny(Path.GetInvalidPathChars()) != -1) throw new ArgumentException("The name contains illegal characters.");

            string fileName = $"{name}.log";
            string path = Path.Combine(folder.FullName, fileName);
            file = new FileInfo(path);
        }

        public void Handle(Exception e)
        {
            if (e == null) return;

            try
            {
                if (!folder.Exists) folder.Create();
                // The invariant "s" format gives a sortable local time shaped like
                // yyyy-MM-ddTHH:mm:ss, whatever the user's culture.
                string timestamp = DateTime.Now.ToString("s", CultureInfo.InvariantCulture);
                // Each entry ends with a blank line to separate it from the next.
                string entry = $"{timestamp}: {e.ToString()}\n\n";
                File.AppendAllText(file.FullName, entry);
            }
            catch (Exception ex)
            {
                FallbackErrorLog fallbackErrorLog = new FallbackErrorLog();
                fallbackErrorLog.Handle(ex);
            }
        }
    }
}
