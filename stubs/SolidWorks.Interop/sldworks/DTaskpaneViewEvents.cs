// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): the task pane's toolbar button event.
namespace SolidWorks.Interop.sldworks
{
    public delegate int DTaskpaneViewEvents_TaskPaneToolbarButtonClickedEventHandler(int ButtonIndex);
}
