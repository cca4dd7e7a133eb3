/*
 * Adapts the CAD property manager page callback interface to a Handler object. Each callback is
 * forwarded, and any exception goes to the instance's ExceptionHandler instead of returning to the
 * CAD host. Callbacks that return a value give a fixed fallback when the handler throws. OnClose,
 * AfterClose and AfterActivation share two flags. execute marks an OK or Apply close, so that
 * AfterClose runs Execute once. pinnedOnClose marks an Apply close, so that AfterClose shows the
 * page again and AfterActivation pins it again. Pinning, closing and re-showing happen only once
 * ApiPmp has been assigned.
 */
using System;
using Zenledex.Core.Exceptions;
using Zenledex.Core.Sw.Internal;
using Zenledex.Core.Sw.Resources;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using SolidWorks.Interop.swpublished;

namespace Zenledex.Core.Sw.Pmps
{
    /// <summary>
    /// Implements callbacks for property manager page events.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public sealed class HandlerImplementation : IPropertyManagerPage2Handler9
    {
        /// <summary>
        /// The Handler that receives every forwarded callback.
        /// </summary>
        private readonly Handler implementation;
        /// <summary>
        /// Set by an Apply close. AfterClose reads it to re-show the page and AfterActivation reads
        /// it to re-pin, and only AfterActivation clears it.
        /// </summary>
        private bool pinnedOnClose = false;
        /// <summary>
        /// Set by an OK or Apply close and cleared after AfterClose calls Execute. While it is set,
        /// OnClose skips BeforeClose.
        /// </summary>
        private bool execute = false;

        internal SwInstance SwInstance { get; }
        /// <summary>
        /// Settable after construction. While it is null, every pin, close and show call in this
        /// class is skipped.
        /// </summary>
        internal PropertyManagerPage2 ApiPmp { get; set; }

        internal HandlerImplementation(Handler implementation, SwInstance swInstance)
        {
            this.implementation = implementation ?? throw new ArgumentNullException(nameof(implementation));
            SwInstance = swInstance ?? throw new ArgumentNullException(nameof(swInstance));
        }

        /// <summary>
        /// The exception is handed to the instance's ExceptionHandler and then swallowed, so the
        /// callback returns normally.
        /// </summary>
        private void PerformAction(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                SwInstance.ExceptionHandler.Handle(ex);
            }
        }

        /// <summary>
        /// Same as PerformAction, but returns the given fallback when the function throws.
        /// </summary>
        private T PerformFunction<T>(Func<T> function, T fallback)
        {
            try
            {
                return function();
            }
            catch (Exception ex)
            {
                SwInstance.ExceptionHandler.Handle(ex);
                return fallback;
            }
        }

        /// <summary>
        /// Not part of the callback interface; it is called directly, with the same exception
        /// routing as the callbacks.
        /// </summary>
        internal void BeforeShow()
        {
            PerformAction(() => implementation.BeforeShow());
        }

        void IPropertyManagerPage2Handler9.AfterActivation()
        {
            PerformAction(() =>
            {
                // The handler is told whether this activation is the re-show that follows an
                // Apply.
                implementation.AfterActivation(pinnedOnClose);
                if (pinnedOnClose)
                {
                    // Workaround for SolidWorks behavior: if the PMP is pinned and
                    // then re-shown, it will cease to be pinned. So we manually
                    // "re-pin" it after activation and reset the flag.
                    if (ApiPmp != null)
                    {
                        try
                        {
                            // A COM failure becomes CadInteropException, which the surrounding
                            // PerformAction then hands to the ExceptionHandler.
                            ApiPmp.Pinned = true;
                        }
                        catch (System.Runtime.InteropServices.ExternalException ex)
                        {
                            throw new CadInteropException(ex);
                        }
                    }
                    // Cleared so that a later ordinary activation is not treated as an Apply
                    // re-show.
                    pinnedOnClose = false;
                }
            });
        }

        void IPropertyManagerPage2Handler9.OnClose(int Reason)
        {
            PerformAction(() =>
            {
                swPropertyManagerPageCloseReasons_e reason = (swPropertyManagerPageCloseReasons_e)Reason;

                // BeforeClose runs only when the page is not already marked to execute.
                if (!execute)
                {
                    // okay is true only for OK or Apply. Every other close reason, such as a
                    // cancel, gives false.
                    bool okay = reason == swPropertyManagerPageCloseReasons_e.swPropertyManagerPageClose_Okay
                        || reason == swPropertyManagerPageCloseReasons_e.swPropertyManagerPageClose_Apply;
                    implementation.BeforeClose(okay);
                }

                switch (reason)
                {
                    // OK marks execute and unpins the page so that it actually closes.
                    case swPropertyManagerPageCloseReasons_e.swPropertyManagerPageClose_Okay:
                        execute = true;
                        try
                        {
                            if (ApiPmp != null)
                            {
                                ApiPmp.Pinned = false;
                            }
                        }
                        catch (System.Runtime.InteropServices.ExternalException ex)
                        {
                            throw new CadInteropException(ex);
                        }
                        break;
                    case swPropertyManagerPageCloseReasons_e.swPropertyManagerPageClose_Apply:
                        // Apply marks execute and pinnedOnClose, then unpins and closes the page.
                        // AfterClose then runs Execute and shows the page again.
                        execute = true;
                        pinnedOnClose = true;
                        try
                        {
                            if (ApiPmp != null)
                            {
                                ApiPmp.Pinned = false;
                                ApiPmp.Close(false);
                            }
                        }
                        catch (System.Runtime.InteropServices.ExternalException ex)
                        {
                            throw new CadInteropException(ex);
                        }
                        break;
                    // Any other reason only unpins. execute is left as it was, so no Execute
                    // follows from this close.
                    default:
                        try
                        {
                            if (ApiPmp != null)
                            {
                                ApiPmp.Pinned = false;
                            }
                        }
                        catch (System.Runtime.InteropServices.ExternalException ex)
                        {
                            throw new CadInteropException(ex);
                        }
                        break;
                }
            });
        }

        void IPropertyManagerPage2Handler9.AfterClose()
        {
            PerformAction(() =>
            {
                // Execute receives pinnedOnClose, which is true when the close came from Apply.
                // execute is cleared afterwards, so Execute runs once per close.
                if (execute)
                {
                    implementation.Execute(pinnedOnClose);
                    execute = false;
                }
                // AfterClose runs on every close, and after Execute when Execute runs.
                implementation.AfterClose();
                if (pinnedOnClose && ApiPmp != null)
                {
                    try
                    {
                        // Show2(0) opens the page again after an Apply. Any status other than Okay
                        // becomes a CadCallException carrying the message from GetPmpErrorMessage.
                        // pinnedOnClose stays set so that AfterActivation can pin the page again.
                        swPropertyManagerPageStatus_e status = (swPropertyManagerPageStatus_e)ApiPmp.Show2(0);
                        if (status != swPropertyManagerPageStatus_e.swPropertyManagerPage_Okay)
                        {
                            string message = Functions.GetPmpErrorMessage(status);
                            throw new CadCallException(Functions.GetFullMemberName(ApiPmp, nameof(ApiPmp.Show2)), message);
                        }
                    }
                    catch (System.Runtime.InteropServices.ExternalException ex)
                    {
                        throw new CadInteropException(ex);
                    }
                }
            });
        }

        bool IPropertyManagerPage2Handler9.OnHelp()
        {
            // The bool callbacks return false when the handler throws.
            return PerformFunction(() => implementation.OnHelp(), false);
        }

        bool IPropertyManagerPage2Handler9.OnPreviousPage()
        {
            return PerformFunction(() => implementation.OnPreviousPage(), false);
        }

        bool IPropertyManagerPage2Handler9.OnNextPage()
        {
            return PerformFunction(() => implementation.OnNextPage(), false);
        }

        bool IPropertyManagerPage2Handler9.OnPreview()
        {
            return PerformFunction(() => implementation.OnPreview(), false);
        }

        void IPropertyManagerPage2Handler9.OnWhatsNew()
        {
            PerformAction(() => implementation.OnWhatsNew());
        }

        void IPropertyManagerPage2Handler9.OnUndo()
        {
            PerformAction(() => implementation.OnUndo());
        }

        void IPropertyManagerPage2Handler9.OnRedo()
        {
            PerformAction(() => implementation.OnRedo());
        }

        bool IPropertyManagerPage2Handler9.OnTabClicked(int Id)
        {
            return PerformFunction(() => implementation.OnTabClicked(Id), false);
        }

        void IPropertyManagerPage2Handler9.OnGroupExpand(int Id, bool Expanded)
        {
            PerformAction(() => implementation.OnGroupExpand(Id, Expanded));
        }

        void IPropertyManagerPage2Handler9.OnGroupCheck(int Id, bool Checked)
        {
            PerformAction(() => implementation.OnGroupCheck(Id, Checked));
        }

        void IPropertyManagerPage2Handler9.OnCheckboxCheck(int Id, bool Checked)
        {
            PerformAction(() => implementation.OnCheckboxCheck(Id, Checked));
        }

        void IPropertyManagerPage2Handler9.OnOptionCheck(int Id)
        {
            PerformAction(() => implementation.OnOptionCheck(Id));
        }

        void IPropertyManagerPage2Handler9.OnButtonPress(int Id)
        {
            PerformAction(() => implementation.OnButtonPress(Id));
        }

        void IPropertyManagerPage2Handler9.OnTextboxChanged(int Id, string Text)
        {
            PerformAction(() => implementation.OnTextboxChanged(Id, Text));
        }

        void IPropertyManagerPage2Handler9.OnNumberboxChanged(int Id, double Value)
        {
            PerformAction(() => implementation.OnNumberboxChanged(Id, Value));
        }

        void IPropertyManagerPage2Handler9.OnComboboxEditChanged(int Id, string Text)
        {
            PerformAction(() => implementation.OnComboboxEditChanged(Id, Text));
        }

        void IPropertyManagerPage2Handler9.OnComboboxSelectionChanged(int Id, int Item)
        {
            PerformAction(() => implementation.OnComboboxSelectionChanged(Id, Item));
        }

        void IPropertyManagerPage2Handler9.OnListboxSelectionChanged(int Id, int Item)
        {
            // The Item argument is not passed on; the handler receives only the control Id.
            PerformAction(() => implementation.OnListboxSelectionChanged(Id));
        }

        void IPropertyManagerPage2Handler9.OnSelectionboxFocusChanged(int Id)
        {
            PerformAction(() => implementation.OnSelectionboxFocusChanged(Id));
        }

        void IPropertyManagerPage2Handler9.OnSelectionboxListChanged(int Id, int Count)
        {
            PerformAction(() => implementation.OnSelectionboxListChanged(Id, Count));
        }

        void IPropertyManagerPage2Handler9.OnSelectionboxCalloutCreated(int Id)
        {
            PerformAction(() => implementation.OnSelectionboxCalloutCreated(Id));
        }

        void IPropertyManagerPage2Handler9.OnSelectionboxCalloutDestroyed(int Id)
        {
            PerformAction(() => implementation.OnSelectionboxCalloutDestroyed(Id));
        }

        /// <summary>
        /// The raw selection is wrapped against the active model with ThrowUnsupported off. The
        /// handler is asked only when the result is a ModelObject; otherwise the result is false.
        /// Any exception also gives false, including a failed ModelDoc cast of the active model.
        /// ItemText is left unchanged.
        /// </summary>
        bool IPropertyManagerPage2Handler9.OnSubmitSelection(int Id, object Selection, int SelType, ref string ItemText)
        {
            return PerformFunction(() =>
            {
                var swObject = new SwObject(Selection, (ModelDoc)SwInstance.GetActiveModel())
                {
                    ThrowUnsupported = false,
                };
                object obj = swObject.GetObject();
                return obj is ModelObject mobj && implementation.OnSubmitSelection(Id, mobj);
            }, false);
        }

        int IPropertyManagerPage2Handler9.OnActiveXControlCreated(int Id, bool Status)
        {
            // Returned when the handler throws.
            const swHandleActiveXCreationFailure_e defaultValue = swHandleActiveXCreationFailure_e.swHandleActiveXCreationFailure_Cancel;
            return PerformFunction(() =>
            {
                // Note that we reverse sense here since SW's mind is backwards.
                ControlCreationFailureAction action = implementation.OnActiveXControlCreated(Id, Status);
                // The handler's choice is swapped when sent to the API: Cancel becomes API
                // Continue and Continue becomes API Cancel. Retry maps straight across, and any
                // undefined value becomes API Cancel.
                swHandleActiveXCreationFailure_e result = action switch
                {
                    ControlCreationFailureAction.Cancel => swHandleActiveXCreationFailure_e.swHandleActiveXCreationFailure_Continue,
                    ControlCreationFailureAction.Continue => swHandleActiveXCreationFailure_e.swHandleActiveXCreationFailure_Cancel,
                    ControlCreationFailureAction.Retry => swHandleActiveXCreationFailure_e.swHandleActiveXCreationFailure_Retry,
                    _ => swHandleActiveXCreationFailure_e.swHandleActiveXCreationFailure_Cancel,
                };
                return (int)result;
            }, (int)defaultValue);
        }

        void IPropertyManagerPage2Handler9.OnSliderPositionChanged(int Id, double Value)
        {
            PerformAction(() => implementation.OnSliderPositionChanged(Id, Value));
        }

        void IPropertyManagerPage2Handler9.OnSliderTrackingCompleted(int Id, double Value)
        {
            PerformAction(() => implementation.OnSliderTrackingCompleted(Id, Value));
        }

        bool IPropertyManagerPage2Handler9.OnKeystroke(int Wparam, int Message, int Lparam, int Id)
        {
            // Unlike the other bool callbacks, a throwing handler here yields true.
            return PerformFunction(() => implementation.OnKeystroke(Wparam, Message, Lparam, Id), true);
        }

        void IPropertyManagerPage2Handler9.OnPopupMenuItem(int Id)
        {
            PerformAction(() => implementation.OnPopupMenuItem(Id));
        }

        void IPropertyManagerPage2Handler9.OnPopupMenuItemUpdate(int Id, ref int retval)
        {
            // Written with try/catch rather than PerformAction because it assigns a ref parameter.
            // If the handler throws, retval keeps the value it came in with.
            try
            {
                retval = (int)implementation.OnPopupMenuItemUpdate(Id);
            }
            catch (Exception ex)
            {
                SwInstance.ExceptionHandler.Handle(ex);
            }
        }

        void IPropertyManagerPage2Handler9.OnGainedFocus(int Id)
        {
            PerformAction(() => implementation.OnGainedFocus(Id));
        }

        void IPropertyManagerPage2Handler9.OnLostFocus(int Id)
        {
            PerformAction(() => implementation.OnLostFocus(Id));
        }

        int IPropertyManagerPage2Handler9.OnWindowFromHandleControlCreated(int Id, bool Status)
        {
            const swHandleWindowFromHandleCreationFailure_e defaultValue = swHandleWindowFromHandleCreationFailure_e.swHandleWindowFromHandleCreationFailure_Cancel;
            return PerformFunction(() =>
            {
                // Note that we reverse sense here since SW's mind is backwards.
                ControlCreationFailureAction action = implementation.OnWindowHandleControlCreated(Id, Status);
                // Same swapped mapping as the ActiveX callback: handler Cancel becomes API
                // Continue, Continue becomes API Cancel, and Retry is unchanged.
                swHandleWindowFromHandleCreationFailure_e result = action switch
                {
                    ControlCreationFailureAction.Cancel => swHandleWindowFromHandleCreationFailure_e.swHandleWindowFromHandleCreationFailure_Continue,
                    ControlCreationFailureAction.Continue => swHandleWindowFromHandleCreationFailure_e.swHandleWindowFromHandleCreationFailure_Cancel,
                    ControlCreationFailureAction.Retry => swHandleWindowFromHandleCreationFailure_e.swHandleWindowFromHandleCreationFailure_Retry,
                    _ => swHandleWindowFromHandleCreationFailure_e.swHandleWindowFromHandleCreationFailure_Cancel,
                };
                return (int)result;
            }, (int)defaultValue);
        }

        void IPropertyManagerPage2Handler9.OnListboxRMBUp(int Id, int PosX, int PosY)
        {
            PerformAction(() => implementation.OnListboxRmbUp(Id, PosX, PosY));
        }

        void IPropertyManagerPage2Handler9.OnNumberBoxTrackingCompleted(int Id, double Value)
        {
            PerformAction(() => implementation.OnNumberboxTrackingComplete(Id, Value));
        }
    }
}
