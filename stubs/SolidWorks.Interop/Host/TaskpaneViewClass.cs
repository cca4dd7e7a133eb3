// Stand-in for the SolidWorks API (SolidWorks.Interop.sldworks): a task pane of the stand-in host. It keeps its buttons;
// ClickButton raises the toolbar event as a click in the host does.
using System.Collections.Generic;

namespace SolidWorks.Interop.sldworks
{
    public class TaskpaneViewClass : TaskpaneView
    {
        internal TaskpaneViewClass(string[] images, string tooltip)
        {
            Images = images;
            Tooltip = tooltip;
        }

        public string[] Images { get; }
        public string Tooltip { get; }
        public bool Visible { get; private set; } = true;
        public bool Deleted { get; private set; }
        public List<string> Buttons { get; } = new List<string>();

        public event DTaskpaneViewEvents_TaskPaneToolbarButtonClickedEventHandler TaskPaneToolbarButtonClicked;

        public int ClickButton(int index) => TaskPaneToolbarButtonClicked?.Invoke(index) ?? 0;

        public bool AddCustomButton2(object p1, object p2)
        {
            Buttons.Add((string)p2);
            return true;
        }

        public bool DisplayWindowFromHandle(int p1) => true;

        public bool DisplayWindowFromHandlex64(long p1) => true;

        public object GetControl() => null;
        public bool ShowView() => Visible = true;
        public bool HideView() => !(Visible = false);
        public bool DeleteView() => Deleted = true;
    }
}
