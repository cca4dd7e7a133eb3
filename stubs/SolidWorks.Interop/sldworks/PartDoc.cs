// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IPartDoc
    {
        dynamic ExportToDWG2(object p1, object p2, object p3, object p4, object p5, object p6, object p7, object p8, object p9);
        Feature FeatureByName(string p1);
        object[] GetBodies2(int p1, bool p2);
        dynamic GetMaterialPropertyName2(object p1, out string p2);
        double[] GetPartBox(bool p1);
        dynamic MaterialPropertyValues { get; }
        dynamic ReorderFeature(object p1, object p2);
    }

    public interface PartDoc : IPartDoc { }
}
