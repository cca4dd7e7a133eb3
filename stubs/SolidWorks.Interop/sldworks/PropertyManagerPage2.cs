// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IPropertyManagerPage2
    {
        PropertyManagerPageGroup AddGroupBox(int p1, string p2, int p3);
        PropertyManagerPageTab AddTab(int p1, string p2, object p3, int p4);
        void Close(bool p1);
        bool EnableButton(int p1, bool p2);
        int GetFocus();
        bool Pinned { get; set; }
        void SetCursor(int p1);
        bool SetFocus(int p1);
        int Show2(int p1);
        string Title { get; set; }
    }

    public interface PropertyManagerPage2 : IPropertyManagerPage2 { }
}
