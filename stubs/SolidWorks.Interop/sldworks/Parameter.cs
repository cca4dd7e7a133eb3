// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IParameter
    {
        dynamic GetStringValue();
        bool SetStringValue2(string p1, int p2, object p3);
    }

    public interface Parameter : IParameter { }
}
