/*
 * Shows any exception passed to it in the error dialog, optionally with a sendable report built
 * from the exception text, and optionally owned by a native window handle. If building or showing
 * the dialog fails, that failure is written to the fallback log instead.
 */
using System;
using System.Windows.Interop;
using Zenledex.Errors.Logs;

namespace Zenledex.Errors.Guis
{
    public class ErrorDialogHandler : IHandleException
    {
        /// <summary>
        /// Null means the dialog is shown without an owner.
        /// </summary>
        private readonly IntPtr? owningWindow;
        private readonly IErrorReportFactory reportFactory;

        public ErrorDialogHandler(IErrorReportFactory reportFactory, IntPtr? owningWindow)
        {
            this.reportFactory = reportFactory;
            this.owningWindow = owningWindow;
        }

        public ErrorDialogHandler() : this(null, null) { }

        public ErrorDialogHandler(IErrorReportFactory reportFactory) : this(reportFactory, null) { }

        public ErrorDialogHandler(IntPtr? owningWindow) : this(null, owningWindow) { }

        public void Handle(Exception e)
        {
            if (e == null) return;

            try
            {
                string details = e.ToString();
                // Without a factory the report stays null, which hides the dialog's send button.
                IErrorReport report = reportFactory?.CreateReport(details);
                ErrorDialog dialog = new ErrorDialog(Strings.Error, Strings.FatalErrorMessage, details, report);

                if (owningWindow.HasValue)
                {
                    // center relative to some window
                    WindowInteropHelper helper = new WindowInteropHelper(dialog);
                    // Giving the WPF dialog a native handle as owner ties it to that window.
                    helper.Owner = owningWindow.Value;
                }

                dialog.ShowDialog();
            }
            catch (Exception ex)
            {
                FallbackErrorLog fallbackErrorLog = new FallbackErrorLog();
                fallbackErrorLog.Handle(ex);
            }
        }
    }
}
