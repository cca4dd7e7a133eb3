/*
 * Base class for page event callbacks: Pmp.GetHandler returns an instance, whose subclass
 * overrides only the events it needs, and every other method is an empty default. Methods that
 * return a value give a fixed answer: Continue for control creation; false for help, keystrokes,
 * paging, preview and tab clicks; true for a submitted selection; and the zero value for popup
 * item state. Most callbacks take the id of the control involved.
 */
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Sw.Pmps
{
    // Tutorial: http://help.solidworks.com/2016/english/api/sldworksapi/using_property_manager_pages_in_macros.htm

    public abstract class Handler
    {
        /// <summary>
        /// Settable only within the library, so it stays null until that code assigns it.
        /// </summary>
        public SwInstance SwInstance { get; internal set; }

        /****************************************************************************/

        public virtual ControlCreationFailureAction OnActiveXControlCreated(int id, bool success)
        {
            return ControlCreationFailureAction.Continue;
        }

        public virtual void BeforeShow() { }

        public virtual void AfterActivation(bool wasPinned) { }

        public virtual void AfterClose() { }

        public virtual void BeforeClose(bool willExecute) { }

        public virtual void Execute(bool isPinned) { }

        public virtual void OnButtonPress(int id) { }

        public virtual void OnCheckboxCheck(int id, bool check) { }

        public virtual void OnComboboxEditChanged(int id, string text) { }

        public virtual void OnComboboxSelectionChanged(int id, int item) { }

        public virtual void OnGainedFocus(int id) { }

        public virtual void OnGroupCheck(int id, bool check) { }

        public virtual void OnGroupExpand(int id, bool expanded) { }

        public virtual bool OnHelp()
        {
            return false;
        }

        public virtual bool OnKeystroke(int wParam, int message, int lParam, int id)
        {
            return false;
        }

        public virtual void OnListboxRmbUp(int id, int posX, int posY) { }

        public virtual void OnListboxSelectionChanged(int id) { }

        public virtual void OnLostFocus(int id) { }

        public virtual bool OnNextPage()
        {
            return false;
        }

        public virtual void OnNumberboxChanged(int id, double value) { }

        public virtual void OnNumberboxTrackingComplete(int id, double value) { }

        public virtual void OnOptionCheck(int id) { }

        public virtual void OnPopupMenuItem(int id) { }

        /// <summary>
        /// The default returns the zero value of PopUpItemState.
        /// </summary>
        public virtual PopUpItemState OnPopupMenuItemUpdate(int id)
        {
            return 0;
        }

        public virtual bool OnPreview()
        {
            return false;
        }

        public virtual bool OnPreviousPage()
        {
            return false;
        }

        public virtual void OnRedo() { }

        public virtual void OnSelectionboxCalloutCreated(int id) { }

        public virtual void OnSelectionboxCalloutDestroyed(int id) { }

        public virtual void OnSelectionboxFocusChanged(int id) { }

        public virtual void OnSelectionboxListChanged(int id, int count) { }

        public virtual void OnSliderPositionChanged(int id, double value) { }

        public virtual void OnSliderTrackingCompleted(int id, double value) { }

        /// <summary>
        /// Unlike the other boolean defaults, this one returns true, so a handler that does not
        /// override it answers true for each selection.
        /// </summary>
        public virtual bool OnSubmitSelection(int id, ModelObject selection)
        {
            return true;
        }

        public virtual bool OnTabClicked(int id)
        {
            return false;
        }

        public virtual void OnTextboxChanged(int id, string text) { }

        public virtual void OnUndo() { }

        public virtual void OnWhatsNew() { }

        public virtual ControlCreationFailureAction OnWindowHandleControlCreated(int id, bool success)
        {
            // Same default as the ActiveX case: Continue regardless of success.
            return ControlCreationFailureAction.Continue;
        }
    }
}
