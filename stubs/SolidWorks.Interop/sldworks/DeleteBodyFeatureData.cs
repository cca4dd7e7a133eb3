// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IDeleteBodyFeatureData
    {
        dynamic AccessSelections(object p1, object p2);
        dynamic Bodies { get; set; }
        dynamic KeepBodies { get; set; }
    }

    public interface DeleteBodyFeatureData : IDeleteBodyFeatureData { }
}
