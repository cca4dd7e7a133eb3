/*
 * Shows messages to the user through the WPF MessageBox, and error reports through a dialog tied
 * to an application object. The SolidWorks button and icon enums a caller passes are mapped to
 * their WPF counterparts, and the WPF result is mapped back to a SolidWorks result, so callers
 * work only with SolidWorks enums. Button styles that WPF lacks fall back to OK/Cancel, which
 * limits the results a caller can receive.
 */
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Wrapper;

using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

using System;
using System.Windows;

using swMessageBoxIcon_e = SolidWorks.Interop.swconst.swMessageBoxIcon_e;
using swMessageBoxBtn_e = SolidWorks.Interop.swconst.swMessageBoxBtn_e;
using winResult = System.Windows.MessageBoxResult;
using winIcon = System.Windows.MessageBoxImage;
using winButton = System.Windows.MessageBoxButton;

namespace Zenledex.Core.Wrapper
{
    public sealed class Messenger
    {
        private readonly Application application;

        public Messenger(Application application)
        {
            // A null application throws ArgumentNullException here, so the error dialogs can rely
            // on having one.
            this.application = application ?? throw new ArgumentNullException(nameof(application));
        }

        public void SendErrorReport(string message)
        {
            ErrorReportDialog errorDialog = new ErrorReportDialog(this.application, message);
            // ShowDialog is modal, so the report call returns only after the user closes the
            // dialog.
            errorDialog.ShowDialog();
        }

        public void SendErrorReport(Exception exception)
        {

            // A null exception still produces a report, with the text "Empty Exception"; otherwise
            // ToString supplies the exception type, message and stack trace.
            string message = exception?.ToString() ?? "Empty Exception";

            this.SendErrorReport(message);
        }

        /// <summary>
        /// Behaves the same as SendMessageToUser but needs no Messenger instance.
        /// </summary>
        public static swMessageBoxResult_e SendMessageToUserStatic(string message, swMessageBoxIcon_e icon, swMessageBoxBtn_e button, string caption = "AllaRel parametric")
        {
            winButton winButton = Messenger.ConvertSwButtonToWindowsButton(button);
            winIcon winIcon = ConvertSwIconToWindowsIcon(icon);
            return ConvertWindowsResultToSwResult(MessageBox.Show(message, caption, winButton, winIcon));
        }

        public swMessageBoxResult_e SendMessageToUser(string message, swMessageBoxIcon_e icon, swMessageBoxBtn_e button, string caption = "AllaRel parametric")
        {
            winButton winButton = Messenger.ConvertSwButtonToWindowsButton(button);
            winIcon winIcon = ConvertSwIconToWindowsIcon(icon);
            return ConvertWindowsResultToSwResult(MessageBox.Show(message, caption, winButton, winIcon));
        }

        /// <summary>
        /// Any result other than OK, Cancel, Yes and No, including None, is reported as
        /// swMbHitIgnore.
        /// </summary>
        private static swMessageBoxResult_e ConvertWindowsResultToSwResult(winResult result)
        {
            switch (result)
            {
                case winResult.None:
                    return swMessageBoxResult_e.swMbHitIgnore;
                case winResult.OK:
                    return swMessageBoxResult_e.swMbHitOk;
                case winResult.Cancel:
                    return swMessageBoxResult_e.swMbHitCancel;
                case winResult.Yes:
                    return swMessageBoxResult_e.swMbHitYes;
                case winResult.No:
                    return swMessageBoxResult_e.swMbHitNo;
                default:
                    return swMessageBoxResult_e.swMbHitIgnore;
            }
        }

        /// <summary>
        /// Stop and any unlisted icon both become Hand.
        /// </summary>
        private static winIcon ConvertSwIconToWindowsIcon(swMessageBoxIcon_e icon)
        {
            switch (icon)
            {
                case swMessageBoxIcon_e.swMbWarning:
                    return winIcon.Exclamation;
                case swMessageBoxIcon_e.swMbInformation:
                    return winIcon.Asterisk;
                case swMessageBoxIcon_e.swMbQuestion:
                    return winIcon.Question;
                case swMessageBoxIcon_e.swMbStop:
                    return winIcon.Hand;
                default:
                    return winIcon.Hand;
            }
        }

        private static winButton ConvertSwButtonToWindowsButton(swMessageBoxBtn_e button)
        {
            switch (button)
            {
                // There is no AbortRetryIgnore button in System.Windows magessagebox so we take OKCancel
                case swMessageBoxBtn_e.swMbAbortRetryIgnore:
                    // Because of this mapping, a caller who asks for Abort/Retry/Ignore gets back
                    // swMbHitOk or swMbHitCancel, and never Abort, Retry or Ignore.
                    return winButton.OKCancel;
                case swMessageBoxBtn_e.swMbOk:
                    return winButton.OK;
                case swMessageBoxBtn_e.swMbOkCancel:
                    return winButton.OKCancel;
                // There is no RetryCancel button in System.Windows magessagebox so we take OKCancel
                case swMessageBoxBtn_e.swMbRetryCancel:
                    return winButton.OKCancel;
                case swMessageBoxBtn_e.swMbYesNo:
                    return winButton.YesNo;
                case swMessageBoxBtn_e.swMbYesNoCancel:
                    return winButton.YesNoCancel;
                // Any unlisted button style falls back to a single OK button.
                default:
                    return winButton.OK;
            }
        }

        public void SendSimpleMessage(string message, swMessageBoxIcon_e icon)
        {
            // Only an OK button is shown, and the returned result is discarded.
            this.SendMessageToUser(message, icon, swMessageBoxBtn_e.swMbOk);
        }

        public static void ShowBubbleTooltip(string title, string message)
        {
            // This method is static, so it can be used without a Messenger; title and message are
            // passed through unchanged and the other arguments are fixed.
            Solidworks.SwApp.ShowBubbleTooltipAt2(0, 0, 0, title, message, 2, null, null, 0, 0, null, null);
        }
    }
}
