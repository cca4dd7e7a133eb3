// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface ICustomPropertyManager
    {
        dynamic Add3(string p1, int p2, string p3, int p4);
        dynamic Delete2(string p1);
        dynamic Get6(string p1, bool p2, out string p3, out string p4, out bool p5, out bool p6);
        int GetAll3(ref object p1, ref object p2, ref object p3, ref object p4, ref object p5);
        string[] GetNames();
        dynamic GetType2(string p1);
    }

    public interface CustomPropertyManager : ICustomPropertyManager { }
}
