// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IDimension
    {
        new int GetType();
        dynamic FullName { get; }
        dynamic GetFeatureOwner();
        double[] GetSystemValue3(int p1, object p2);
        string Name { get; set; }
        dynamic SetSystemValue3(double p1, int p2, object p3);
    }

    public interface Dimension : IDimension { }
}
