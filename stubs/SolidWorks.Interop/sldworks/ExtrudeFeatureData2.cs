// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IExtrudeFeatureData2
    {
        dynamic AccessSelections(object p1, object p2);
        dynamic Contours { get; }
        dynamic GetDepth(bool p1);
        dynamic GetEndCondition(bool p1);
        dynamic ReleaseSelectionAccess();
        dynamic SetDepth(object p1, object p2);
    }

    public interface ExtrudeFeatureData2 : IExtrudeFeatureData2 { }
}
