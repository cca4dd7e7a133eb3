// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IAttributeDef
    {
        bool AddParameter(string p1, int p2, double p3, int p4);
        dynamic CreateInstance5(ModelDoc2 p1, object p2, string p3, int p4, int p5);
        bool Register();
    }

    public interface AttributeDef : IAttributeDef { }
}
