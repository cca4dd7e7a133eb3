// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IFlyoutGroup
    {
        int AddCommandItem(string p1, string p2, int p3, string p4, string p5);
        int ButtonCount { get; }
        int CmdID { get; }
        int FlyoutType { get; set; }
        bool RemoveAllCommandItems();
    }

    public interface FlyoutGroup : IFlyoutGroup { }
}
