/*
 * Collects every .txt and .log file under a directory tree into LogArchive.zip at the tree's root.
 * Returns the archive path, or an empty string after logging any failure.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Zenledex.Core.ErrorHandling
{
    /// <summary>
    /// Build a zip archive containing all log files.
    /// </summary>
    public static class LogArchive
    {
        public const string FileName = "LogArchive.zip";

        private static readonly ILog log = LogManager.GetLogger(typeof(LogArchive));

        public static string ZipAllLogs(DirectoryInfo logDir)
        {
            try
            {
                // Two searches are needed because GetFiles takes one pattern. The .zip archive
                // itself matches neither.
                List<FileInfo> logs = logDir.GetFiles("*.txt", SearchOption.AllDirectories).ToList();
                logs.AddRange(logDir.GetFiles("*.log", SearchOption.AllDirectories));

                string archiveFile = Path.Combine(logDir.FullName, FileName);
                // Deleting first makes Update mode start a fresh archive; File.Delete does nothing
                // when the file is absent.
                File.Delete(archiveFile);
                using (ZipArchive archive = ZipFile.Open(archiveFile, ZipArchiveMode.Update))
                {
                    foreach (FileInfo log in logs)
                    {
                        // Entry names keep only the immediate parent folder, so logs\sub\a.log
                        // becomes "sub\a.log". Two files with the same parent folder name and file
                        // name give duplicate entries.
                        string entryName = Path.Combine(log.Directory.Name, log.Name);
                        archive.CreateEntryFromFile(log.FullName, entryName);
                    }
                }

                return archiveFile;
            }
            catch (Exception e)
            {
                log.Error("ZipAllLogs failed", e);
                return string.Empty;
            }
        }
    }
}
