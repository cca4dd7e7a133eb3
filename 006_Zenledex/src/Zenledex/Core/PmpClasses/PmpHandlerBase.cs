/*
 * Adapts the SolidWorks PropertyManagerPage callback interface into a base class that subclasses
 * extend by overriding public virtual methods and the Execute method. Each explicit interface
 * member forwards to its virtual counterpart through GenericErrorHandling, together with the
 * shared messenger. Closing follows a fixed order: OnClose records what should happen, AfterClose
 * runs Execute and may show the page again, and AfterActivation restores the pin. The two flags
 * wasPinnedOnClose and executeInAfterClose carry that state between these separate callbacks, so
 * the order of the callbacks matters.
 */
namespace Zenledex.Core.PmpClasses
{
    using System.Runtime.InteropServices;
    using ErrorHandling;
    using SolidWorks.Interop.swconst;
    using SolidWorks.Interop.sldworks;
    using SolidWorks.Interop.swpublished;
    using Wrapper;

    /// <summary>
    /// Provides message handlers for all events that can be identified for a PropertyManagerPage.
    /// </summary>
    [ComVisible(true)]
    public abstract class PmpHandlerBase : IPropertyManagerPage2Handler9
    {
        /// <summary>
        /// Backing field of the Pmp property, set once in the constructor; the close and activation
        /// handlers use it to pin, unpin, close and show the page.
        /// </summary>
        protected IBasicPmpHandle pmp;
        
        /// <summary>
        /// Passed to every GenericErrorHandling call and to Solidworks.InvokeWithoutUserControl.
        /// </summary>
        protected Messenger messengerInstance;
        
        /// <summary>
        /// Set only when the page is closed with Apply. HandleAfterClose then shows the page again,
        /// and HandleAfterActivation pins it and clears the flag.
        /// </summary>
        protected bool wasPinnedOnClose = false;
        /// <summary>
        /// Set when the page is closed with Okay or Apply, and cleared in HandleAfterClose after
        /// Execute has run. While it is set, further OnClose calls skip the BeforeOnClose hook.
        /// </summary>
        protected bool executeInAfterClose = false;
        
        /// <summary>
        /// Use to determine, if a change in the active selection box is 
        /// based on new or deleted selections.
        /// </summary>
        protected bool newSelection;
        
        /// <summary>
        /// The code to be executed on click of the OK button.
        /// </summary>
        /// <remarks>Use this method instead of a custom OnClose implementation.</remarks>
        protected abstract void Execute();
        
        /// <summary>
        /// The PropertyManagerPageHandlerObject for the currently active PropertyManagerPage.
        /// This PropertyManagerPageHandlerObject implements IBasicPmpHandle.
        /// </summary>
        protected IBasicPmpHandle Pmp
        {
            get
            {
                return this.pmp;
            }
            
            set
            {
                this.pmp = value;
            }
        }
        
        /// <summary>
        /// Both arguments are stored as given; every callback depends on the messenger and on the
        /// page handle.
        /// </summary>
        protected PmpHandlerBase(IBasicPmpHandle basicPmp, Messenger messenger)
        {
            this.Pmp = basicPmp;
            this.messengerInstance = messenger;
        }

        /// <summary>
        /// Writes a log message.
        /// </summary>
        /// <param name="message">The message to log.</param>
        protected void Log(string message)
        {
            LogService.Info(message, typeof(PmpHandlerBase));
        }
        
        /// <summary>
        /// The hook receives the Apply state before it is reset, so a subclass can tell a reopen
        /// after Apply from a fresh activation.
        /// </summary>
        protected virtual void HandleAfterActivation()
        {
            GenericErrorHandling.InvokeAction(this.messengerInstance, () => AfterActivation(wasPinnedOnClose));
            // Restores the pin that HandleOnClose removed for an Apply, and clears the flag so
            // later activations stay unpinned.
            if (this.wasPinnedOnClose)
            {
                Log($"{nameof(wasPinnedOnClose)} was true in {nameof(HandleAfterActivation)}");
                this.Pmp.Pinned = true;
                this.wasPinnedOnClose = false;
            }
        }
        
        /// <summary>
        /// Only Okay and Apply set executeInAfterClose. Every path unpins the page. Okay and the
        /// default path clear the selection, while Apply keeps it and closes the page itself.
        /// </summary>
        private void HandleOnClose(int reason)
        {
            // When an earlier Okay or Apply already set executeInAfterClose, the BeforeOnClose
            // hook is not called a second time.
            if (!executeInAfterClose)
            {
                // willExecute is true only for the Okay and Apply reasons, which matches the cases
                // that set executeInAfterClose below.
                var willExecute = reason == (int)swPropertyManagerPageCloseReasons_e.swPropertyManagerPageClose_Okay ||
                                  reason == (int)swPropertyManagerPageCloseReasons_e.swPropertyManagerPageClose_Apply;
                Log($"{nameof(willExecute)} was {willExecute} in {nameof(HandleOnClose)}");
                GenericErrorHandling.InvokeAction(
                    this.messengerInstance, () => BeforeOnClose(willExecute));
            }
                
            switch (reason)
            {
                case (int)swPropertyManagerPageCloseReasons_e.swPropertyManagerPageClose_Okay:
                    Log($"Path for closeReasonOkay was executed in {nameof(HandleOnClose)}");
                    executeInAfterClose = true;
					SelectionManager.ClearSelection();
                    Pmp.Pinned = false;
                    break;
                // Apply marks the page for re-pinning and closes it without notifying SolidWorks.
                // The AfterClose path then runs Execute and shows the page again.
                case (int)swPropertyManagerPageCloseReasons_e.swPropertyManagerPageClose_Apply:
                    Log($"Path for closeReasonApply was executed in {nameof(HandleOnClose)}");
                    executeInAfterClose = true;
					wasPinnedOnClose = true;
					Pmp.Pinned = false;
					// Called after executeInAfterClose is set, so any OnClose this close triggers
					// skips BeforeOnClose.
					GenericErrorHandling.InvokeAction(this.messengerInstance, () => Pmp.Close(notifySw: false));
					break;
                // Cancel and every other reason leave executeInAfterClose unchanged, so Execute
                // does not run for them.
                default:
                    Log($"Default path was executed in {nameof(HandleOnClose)}");
					SelectionManager.ClearSelection();
                    Pmp.Pinned = false;
                    break;
            }
        }
        
        /// <summary>
        /// Runs after OnClose. Execute runs first, then the AfterAfterClose hook, and the page is
        /// shown again last if it was closed with Apply.
        /// </summary>
        protected virtual void HandleAfterClose()
        {
            if (executeInAfterClose)
            {
                // Execute runs through Solidworks.InvokeWithoutUserControl with the messenger. The
                // flag is reset afterwards, so Execute runs once per Okay or Apply close.
                Solidworks.InvokeWithoutUserControl(messengerInstance, Execute);
                executeInAfterClose = false;
            }
            
			GenericErrorHandling.InvokeAction(this.messengerInstance, () => AfterAfterClose());
			// wasPinnedOnClose stays set here and is cleared only in HandleAfterActivation, once
			// the shown page has been activated.
			if (this.wasPinnedOnClose)
            {
				Log($"{nameof(wasPinnedOnClose)} was true in {nameof(HandleAfterClose)}");
				GenericErrorHandling.InvokeAction(this.messengerInstance, () => this.Pmp.Show());
            }
        }
        
        /// <summary>
        /// Hooks for subclasses. They do nothing by default and are each called through
        /// GenericErrorHandling by the handlers above.
        /// </summary>
        protected virtual void AfterActivation(bool wasPinned) { }
        protected virtual void BeforeOnClose(bool willExecute) { }
        protected virtual void AfterAfterClose() { }

        /// <summary>
        /// Default answers returned to SolidWorks when a subclass does not override these members.
        /// </summary>
        public virtual bool OnHelp() => false;
        public virtual bool OnPreviousPage() => false;
        public virtual bool OnNextPage() => false;
        public virtual bool OnPreview() => false;
        
        public virtual void OnWhatsNew() { }
        public virtual void OnUndo() { }
        public virtual void OnRedo() { }
        
        public virtual bool OnTabClicked(int id) => false;
    
        public virtual void OnGroupExpand(int id, bool expanded) { }
        public virtual void OnGroupCheck(int id, bool Checked) { }
        public virtual void OnCheckboxCheck(int id, bool Checked) { }
        
        public virtual void OnOptionCheck(int id) { }
        public virtual void OnButtonPress(int id) { }
        
        public virtual void OnTextboxChanged(int id, string text) { }
        public virtual void OnNumberboxChanged(int id, double value) { }

        public virtual void OnComboboxEditChanged(int id, string text) { }
        public virtual void OnComboboxSelectionChanged(int id, int item) { }
        
        public virtual void OnListboxSelectionChanged(int id, int item) { }

        public virtual void OnSelectionboxFocusChanged(int id) { }
        public virtual void OnSelectionboxListChanged(int id, int count) { }
        public virtual void OnSelectionboxCalloutCreated(int id) { }
        public virtual void OnSelectionboxCalloutDestroyed(int id) { }
        /// <summary>
        /// By default every submitted selection is accepted. This return value becomes newSelection
        /// in the interface implementation below.
        /// </summary>
        public virtual bool OnSubmitSelection(int id, object selection, int selType) => true;

        /// <summary>
        /// Reports the control as created OK by default. The same value is used as the fallback in
        /// the interface forwarding.
        /// </summary>
        public virtual int OnActiveXControlCreated(int id, bool status) => (int)swDialogBoxResult_e.swDialogBoxResult_OK;
        
        public virtual void OnSliderPositionChanged(int id, double value) { }
        public virtual void OnSliderTrackingCompleted(int id, double value) { }
        
        public virtual bool OnKeystroke(int wParam, int message, int lParam, int id) => false;
        
        public virtual void OnPopupMenuItem(int id) { }

        public virtual void OnPopupMenuItemUpdate(int id) { }
        
        public virtual void OnGainedFocus(int id) { }
        
        public virtual void OnLostFocus(int id) { }

        public virtual int OnWindowFromHandleControlCreated(int id, bool status) => (int)swDialogBoxResult_e.swDialogBoxResult_OK;

        public virtual void OnListboxRMBUp(int id, int posX, int posY) { }

        public virtual void OnNumberBoxTrackingCompleted(int id, double value) { }
        
        /// <summary>
        /// Explicit interface members follow: each wraps its public virtual counterpart, or the
        /// private handler, in GenericErrorHandling with the messenger.
        /// </summary>
        void IPropertyManagerPage2Handler9.AfterActivation() 
            => GenericErrorHandling.InvokeAction(messengerInstance, HandleAfterActivation);

        void IPropertyManagerPage2Handler9.OnClose(int Reason) 
            => GenericErrorHandling.InvokeAction(messengerInstance, () => HandleOnClose(Reason));

        void IPropertyManagerPage2Handler9.AfterClose() 
            => GenericErrorHandling.InvokeAction(messengerInstance, HandleAfterClose);

        /// <summary>
        /// Boolean and integer callbacks use InvokeFuncOrDefault and pass the same default that the
        /// virtual method returns.
        /// </summary>
        bool IPropertyManagerPage2Handler9.OnHelp() 
            => GenericErrorHandling.InvokeFuncOrDefault(messengerInstance, OnHelp, false);
        
        bool IPropertyManagerPage2Handler9.OnPreviousPage() 
            => GenericErrorHandling.InvokeFuncOrDefault(messengerInstance, OnPreviousPage, false);

        bool IPropertyManagerPage2Handler9.OnNextPage() 
            => GenericErrorHandling.InvokeFuncOrDefault(messengerInstance, OnNextPage, false);

        bool IPropertyManagerPage2Handler9.OnPreview() 
            => GenericErrorHandling.InvokeFuncOrDefault(messengerInstance, OnPreview, false);

        void IPropertyManagerPage2Handler9.OnWhatsNew() 
            => GenericErrorHandling.InvokeAction(messengerInstance, OnWhatsNew);

        void IPropertyManagerPage2Handler9.OnUndo() 
            => GenericErrorHandling.InvokeAction(messengerInstance, OnUndo);

        void IPropertyManagerPage2Handler9.OnRedo() 
            => GenericErrorHandling.InvokeAction(messengerInstance, OnRedo);

        bool IPropertyManagerPage2Handler9.OnTabClicked(int Id) 
            => GenericErrorHandling.InvokeFuncOrDefault(messengerInstance, () => OnTabClicked(Id), false);

        void IPropertyManagerPage2Handler9.OnGroupExpand(int Id, bool Expanded) 
            => GenericErrorHandling.InvokeAction(messengerInstance, () => OnGroupExpand(Id, Expanded));

        void IPropertyManagerPage2Handler9.OnGroupCheck(int Id, bool Checked) 
            => GenericErrorHandling.InvokeAction(messengerInstance, () => OnGroupCheck(Id, Checked));

        void IPropertyManagerPage2Handler9.OnCheckboxCheck(int Id, bool Checked) 
            => GenericErrorHandling.InvokeAction(messengerInstance, () => OnCheckboxCheck(Id, Checked));

        void IPropertyManagerPage2Handler9.OnOptionCheck(int Id) 
            => GenericErrorHandling.InvokeAction(messengerInstance, () => OnOptionCheck(Id));

        void IPropertyManagerPage2Handler9.OnButtonPress(int Id) 
            => GenericErrorHandling.InvokeAction(messengerInstance, () => OnButtonPress(Id));

        void IPropertyManagerPage2Handler9.OnTextboxChanged(int Id, string Text) 
            => GenericErrorHandling.InvokeAction(messengerInstance, () => OnTextboxChanged(Id, Text));

        void IPropertyManagerPage2Handler9.OnNumberboxChanged(int Id, double Value) 
            => GenericErrorHandling.InvokeAction(messengerInstance, () => OnNumberboxChanged(Id, Value));

        void IPropertyManagerPage2Handler9.OnComboboxEditChanged(int Id, string Text) 
            => GenericErrorHandling.InvokeAction(messengerInstance, () => OnComboboxEditChanged(Id, Text));

        void IPropertyManagerPage2Handler9.OnComboboxSelectionChanged(int Id, int Item) 
            => GenericErrorHandling.InvokeAction(messengerInstance, () => OnComboboxSelectionChanged(Id, Item));

        void IPropertyManagerPage2Handler9.OnListboxSelectionChanged(int Id, int Item) 
            => GenericErrorHandling.InvokeAction(messengerInstance, () => OnListboxSelectionChanged(Id, Item));

        void IPropertyManagerPage2Handler9.OnSelectionboxFocusChanged(int Id) 
            => GenericErrorHandling.InvokeAction(messengerInstance, () => OnSelectionboxFocusChanged(Id));

        /// <summary>
        /// The hook runs before newSelection is reset, so an override can read it to tell
        /// additions, made through OnSubmitSelection, from deletions.
        /// </summary>
        void IPropertyManagerPage2Handler9.OnSelectionboxListChanged(int Id, int Count)
        {
            GenericErrorHandling.InvokeAction(messengerInstance, () => OnSelectionboxListChanged(Id, Count));
            newSelection = false;
        }

        void IPropertyManagerPage2Handler9.OnSelectionboxCalloutCreated(int Id) 
            => GenericErrorHandling.InvokeAction(messengerInstance, () => OnSelectionboxCalloutCreated(Id));

        void IPropertyManagerPage2Handler9.OnSelectionboxCalloutDestroyed(int Id) 
            => GenericErrorHandling.InvokeAction(messengerInstance, () => OnSelectionboxCalloutDestroyed(Id));

        /// <summary>
        /// Stores the subclass's answer in newSelection so the next OnSelectionboxListChanged can
        /// see it. ItemText is left unchanged.
        /// </summary>
        bool IPropertyManagerPage2Handler9.OnSubmitSelection(int Id, object Selection, int SelType, ref string ItemText)
        {
            GenericErrorHandling.InvokeAction(messengerInstance, () => newSelection = OnSubmitSelection(Id, Selection, SelType));

            return newSelection; // Returning false here means SelectionManager does not see new Selection
        }

        int IPropertyManagerPage2Handler9.OnActiveXControlCreated(int Id, bool Status) 
            => GenericErrorHandling.InvokeFuncOrDefault(messengerInstance, () => OnActiveXControlCreated(Id, Status), (int)swDialogBoxResult_e.swDialogBoxResult_OK);

        void IPropertyManagerPage2Handler9.OnSliderPositionChanged(int Id, double Value) 
            => GenericErrorHandling.InvokeAction(messengerInstance, () => OnSliderPositionChanged(Id, Value));

        void IPropertyManagerPage2Handler9.OnSliderTrackingCompleted(int Id, double Value) 
            => GenericErrorHandling.InvokeAction(messengerInstance, () => OnSliderTrackingCompleted(Id, Value));

        bool IPropertyManagerPage2Handler9.OnKeystroke(int Wparam, int Message, int Lparam, int Id) 
            => GenericErrorHandling.InvokeFuncOrDefault(messengerInstance, () => OnKeystroke(Wparam, Message, Lparam, Id), false);

        void IPropertyManagerPage2Handler9.OnPopupMenuItem(int Id) 
            => GenericErrorHandling.InvokeAction(messengerInstance, () => OnPopupMenuItem(Id));

        /// <summary>
        /// retval is not set; only the subclass hook is called.
        /// </summary>
        void IPropertyManagerPage2Handler9.OnPopupMenuItemUpdate(int Id, ref int retval)
            => GenericErrorHandling.InvokeAction(messengerInstance, () => OnPopupMenuItemUpdate(Id));
        
        void IPropertyManagerPage2Handler9.OnGainedFocus(int Id) 
            => GenericErrorHandling.InvokeAction(messengerInstance, () => OnGainedFocus(Id));

        void IPropertyManagerPage2Handler9.OnLostFocus(int Id) 
            => GenericErrorHandling.InvokeAction(messengerInstance, () => OnLostFocus(Id));

        int IPropertyManagerPage2Handler9.OnWindowFromHandleControlCreated(int Id, bool Status) 
            => GenericErrorHandling.InvokeFuncOrDefault(messengerInstance, () => OnWindowFromHandleControlCreated(Id, Status), (int)swDialogBoxResult_e.swDialogBoxResult_OK);

        void IPropertyManagerPage2Handler9.OnListboxRMBUp(int Id, int PosX, int PosY) 
            => GenericErrorHandling.InvokeAction(messengerInstance, () => OnListboxRMBUp(Id, PosX, PosY));

        void IPropertyManagerPage2Handler9.OnNumberBoxTrackingCompleted(int Id, double Value) 
            => GenericErrorHandling.InvokeAction(messengerInstance, () => OnNumberBoxTrackingCompleted(Id, Value));
    }
}
