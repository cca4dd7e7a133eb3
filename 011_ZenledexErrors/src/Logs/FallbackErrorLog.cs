/*
 * Last-resort logger that appends exception text to a fixed file in the user's Personal folder.
 * Every write failure is swallowed, so Handle never throws.
 */
using System;
using System.IO;

namespace Zenledex.Errors.Logs
{
    public class FallbackErrorLog : IHandleException
    {
        private const string FileName = "Zenledex Application Errors.log";

        private readonly FileInfo file;

        public FallbackErrorLog()
        {
            string personalFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string path = Path.Combine(personalFolder, FileName);
            file = new FileInfo(path);
        }

        public void Handle(Exception e)
        {
            if (e == null) return;

            try
            {
                // Entries are appended with no timestamp or separator between them.
                File.AppendAllText(file.FullName, e.ToString());
            }
            catch { }   // really nothing else we can do
        }
    }
}
