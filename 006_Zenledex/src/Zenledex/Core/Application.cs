/*
 * Holds an add-in's fixed identity data, each value set once in the constructor and read-only
 * outside it.
 */
using System;
using System.IO;

namespace Zenledex.Core
{
    public class Application
    {
        public Application(string applicationName, Type mainClass, string errorReportEmail, string logDirectory, int addinId)
        {
            Name = applicationName;
            // Version comes from the assembly defining mainClass; a null mainClass throws.
            Version = mainClass.Assembly.GetName().Version;
            ErrorReportEmail = errorReportEmail;
            // DirectoryInfo only wraps the path; the folder need not exist.
            LogRootDirectory = new DirectoryInfo(logDirectory);            
            AddinId = addinId;
        }

        public void Release()
        {

        }

        public string Name { get; private set; }
        public Version Version { get; private set; }

        public string ErrorReportEmail { get; private set; }

        public DirectoryInfo LogRootDirectory { get; private set; }

        public int AddinId { get; private set; }
    }
}
