// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IRefPlaneFeatureData
    {
        dynamic AccessSelections(object p1, object p2);
        dynamic Angle { get; set; }
        dynamic ReleaseSelectionAccess();
        dynamic Selections { get; set; }
        object this[int index] { get; set; }
    }

    public interface RefPlaneFeatureData : IRefPlaneFeatureData { }
}
