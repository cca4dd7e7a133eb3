// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface ISelectionMgr
    {
        SelectData CreateSelectData();
        int DeSelect2(object p1, int p2);
        object GetSelectedObject6(int p1, int p2);
        int GetSelectedObjectCount2(int p1);
    }

    public interface SelectionMgr : ISelectionMgr { }
}
