// Stand-in for the SolidWorks API type library (SolidWorks.Interop.swpublished): the page handler callbacks the host calls.
namespace SolidWorks.Interop.swpublished
{
    /// <summary>
    /// Declares callbacks only, so an implementing handler must define all of them; the ref
    /// parameters of OnSubmitSelection and OnPopupMenuItemUpdate pass a value back to the caller.
    /// </summary>
    public interface IPropertyManagerPage2Handler9
    {
        void AfterActivation();
        void OnClose(int Reason);
        void AfterClose();
        bool OnHelp();
        bool OnPreviousPage();
        bool OnNextPage();
        bool OnPreview();
        void OnWhatsNew();
        void OnUndo();
        void OnRedo();
        bool OnTabClicked(int Id);
        void OnGroupExpand(int Id, bool Expanded);
        void OnGroupCheck(int Id, bool Checked);
        void OnCheckboxCheck(int Id, bool Checked);
        void OnOptionCheck(int Id);
        void OnButtonPress(int Id);
        void OnTextboxChanged(int Id, string Text);
        void OnNumberboxChanged(int Id, double Value);
        void OnComboboxEditChanged(int Id, string Text);
        void OnComboboxSelectionChanged(int Id, int Item);
        void OnListboxSelectionChanged(int Id, int Item);
        void OnSelectionboxFocusChanged(int Id);
        void OnSelectionboxListChanged(int Id, int Count);
        void OnSelectionboxCalloutCreated(int Id);
        void OnSelectionboxCalloutDestroyed(int Id);
        bool OnSubmitSelection(int Id, object Selection, int SelType, ref string ItemText);
        int OnActiveXControlCreated(int Id, bool Status);
        void OnSliderPositionChanged(int Id, double Value);
        void OnSliderTrackingCompleted(int Id, double Value);
        bool OnKeystroke(int Wparam, int Message, int Lparam, int Id);
        void OnPopupMenuItem(int Id);
        void OnPopupMenuItemUpdate(int Id, ref int retval);
        void OnGainedFocus(int Id);
        void OnLostFocus(int Id);
        int OnWindowFromHandleControlCreated(int Id, bool Status);
        void OnListboxRMBUp(int Id, int PosX, int PosY);
        void OnNumberBoxTrackingCompleted(int Id, double Value);
    }
}
