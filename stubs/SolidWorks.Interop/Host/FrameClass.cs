// Stand-in for the SolidWorks API (SolidWorks.Interop.sldworks): the host's main window. There is no window here,
// so the handles are 0 and menus are only recorded.
using System.Collections.Generic;

namespace SolidWorks.Interop.sldworks
{
    public class FrameClass : Frame
    {
        public List<string> Menus { get; } = new List<string>();

        public int GetHWnd() => 0;
        public long GetHWndx64() => 0;
        public dynamic AddMenu(object p1, object p2) { Menus.Add((string)p1); return Menus.Count - 1; }
        public dynamic AddMenuItem2(object p1, object p2, object p3, object p4, object p5) { Menus.Add($"{p1}/{p2}"); return Menus.Count - 1; }
        public dynamic AddMenuPopupIcon3(object p1, object p2, object p3, object p4, object p5, object p6, object p7, object p8) { Menus.Add($"popup/{p3}"); return Menus.Count - 1; }
        public dynamic AddMenuPopupItem2(object p1, object p2, object p3, object p4, object p5, object p6, object p7) { Menus.Add($"popup/{p4}"); return Menus.Count - 1; }
    }
}
