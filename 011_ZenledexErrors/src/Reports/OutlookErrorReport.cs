/*
 * Sends an error report by driving a late-bound COM application object: it creates an item, sets
 * recipient, subject and a body prompt, attaches the report file if it still exists, and displays
 * the item to the user. Any failure is passed to the optional error handler, or dropped when there
 * is none.
 */
using System;
using System.IO;
using System.Reflection;

namespace Zenledex.Errors.Reports
{
    public class OutlookErrorReport : IErrorReport
    {
        private readonly object outlookInstance;
        private readonly string destination;
        private readonly string addinTitle;
        private readonly FileInfo reportFile;
        private readonly IHandleException errorHandler;

        public OutlookErrorReport(object outlookInstance, string destination, string addinTitle, FileInfo reportFile, IHandleException errorHandler)
        {
            this.outlookInstance = outlookInstance ?? throw new ArgumentNullException(nameof(outlookInstance));
            this.destination = destination ?? throw new ArgumentNullException(nameof(destination));
            this.addinTitle = addinTitle ?? throw new ArgumentNullException(nameof(addinTitle));
            // The report file and handler may be null; the other three arguments are required.
            this.reportFile = reportFile;
            this.errorHandler = errorHandler;
        }

        public void Send()
        {
            try
            {
                // The member is invoked by name because the object's type is only known at run
                // time; the result is then used through dynamic binding.
                dynamic unsafeMail = outlookInstance.GetType().InvokeMember("CreateItem", BindingFlags.InvokeMethod, null, outlookInstance, new object[] { 0 });
                unsafeMail.To = destination;
                unsafeMail.Subject = $"{Strings.ErrorReport}: {addinTitle}";
                unsafeMail.Body = $"{Strings.ErrorDescriptionPrompt}\n";
                if (reportFile?.Exists == true) unsafeMail.Attachments.Add(reportFile.FullName, 1);
                unsafeMail.Display(true);
            }
            catch (Exception e)
            {
                errorHandler?.Handle(e);
            }
        }
    }
}
