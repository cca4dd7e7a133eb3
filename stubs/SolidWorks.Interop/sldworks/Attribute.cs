// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IAttribute
    {
        bool Delete(bool p1);
        dynamic GetComponent();
        object GetEntity();
        dynamic GetEntity2();
        bool GetEntityState(int p1);
        string GetName();
        Parameter GetParameter(string p1);
        dynamic IncludeInLibraryFeature { set; }
    }

    public interface Attribute : IAttribute { }
}
