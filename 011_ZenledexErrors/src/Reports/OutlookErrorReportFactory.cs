/*
 * Builds OutlookErrorReport objects for the error dialog. CreateReport first writes the error text
 * to a new file in the temp folder, then starts a COM instance from the "Outlook.Application"
 * ProgID, and returns a report only when both steps succeed. Otherwise it returns null, and the
 * dialog then hides its send button. Failures in either step go to the optional error handler.
 */
using System;
using System.Globalization;
using System.IO;

namespace Zenledex.Errors.Reports
{
    public class OutlookErrorReportFactory : IErrorReportFactory
    {
        private readonly string destination;
        private readonly string addinTitle;
        private readonly IHandleException errorHandler;

        public OutlookErrorReportFactory(string destination, string addinTitle, IHandleException errorHandler)
        {
            this.destination = destination ?? throw new ArgumentNullException(nameof(destination));
            this.addinTitle = addinTitle ?? throw new ArgumentNullException(nameof(addinTitle));
            this.errorHandler = errorHandler;
        }

        public IErrorReport CreateReport(string errorText)
        {
            // Null and whitespace-only text both give null, the latter through CreateReportFile.
            if (errorText == null) return null;

            FileInfo reportFile = CreateReportFile(errorText);

            if (reportFile != null)
            {
                object outlook = CreateOutlookInstance();
                return outlook != null ? new OutlookErrorReport(outlook, destination, addinTitle, reportFile, errorHandler) : null;
            }

            return null;
        }

        private object CreateOutlookInstance()
        {
            try
            {
                // With throwOnError set to true an unregistered ProgID throws, and the catch below
                // turns that into null.
                Type outlookType = Type.GetTypeFromProgID("Outlook.Application", true);
                object outlook = Activator.CreateInstance(outlookType);
                return outlook;
            }
            catch (Exception e)
            {
                errorHandler?.Handle(e);
                return null;
            }
        }

        private FileInfo CreateReportFile(string errorText)
        {
            if (string.IsNullOrWhiteSpace(errorText)) return null;

            try
            {
                string folder = Path.GetTempPath();
                // Colons are replaced because Windows file names cannot contain them; a title
                // "App" gives a name like "App yyyy-MM-ddTHH-mm-ss.log".
                string timestamp = DateTime.Now.ToString("s", CultureInfo.InvariantCulture).Replace(':', '-');
                string name = $"{addinTitle} {timestamp}.log";
                string path = Path.Combine(folder, name);

                File.AppendAllText(path, errorText);

                FileInfo file = new FileInfo(path);
                return file;
            }
            catch (Exception e)
            {
                errorHandler?.Handle(e);
                return null;
            }
        }
    }
}
