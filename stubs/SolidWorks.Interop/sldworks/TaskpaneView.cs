// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface ITaskpaneView
    {
        event DTaskpaneViewEvents_TaskPaneToolbarButtonClickedEventHandler TaskPaneToolbarButtonClicked;
        bool AddCustomButton2(object p1, object p2);
        bool DeleteView();
        bool DisplayWindowFromHandle(int p1);
        bool DisplayWindowFromHandlex64(long p1);
        object GetControl();
        bool HideView();
        bool ShowView();
    }

    public interface TaskpaneView : ITaskpaneView { }
}
