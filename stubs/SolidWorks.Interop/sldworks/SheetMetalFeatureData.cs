// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface ISheetMetalFeatureData
    {
        bool AccessSelections(ModelDoc2 p1, Component2 p2);
        dynamic BendRadius { get; set; }
        dynamic ReleaseSelectionAccess();
        dynamic SetOverrideDefaultParameter2(object p1, object p2);
        dynamic Thickness { get; set; }
    }

    public interface SheetMetalFeatureData : ISheetMetalFeatureData { }
}
