// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IFrame
    {
        int GetHWnd();
        long GetHWndx64();
        dynamic AddMenu(object p1, object p2);
        dynamic AddMenuItem2(object p1, object p2, object p3, object p4, object p5);
        dynamic AddMenuPopupIcon3(object p1, object p2, object p3, object p4, object p5, object p6, object p7, object p8);
        dynamic AddMenuPopupItem2(object p1, object p2, object p3, object p4, object p5, object p6, object p7);
    }

    public interface Frame : IFrame { }
}
