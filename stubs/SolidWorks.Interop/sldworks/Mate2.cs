// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IMate2
    {
        dynamic GetMateEntityCount();
        dynamic MateEntity(object p1);
    }

    public interface Mate2 : IMate2 { }
}
