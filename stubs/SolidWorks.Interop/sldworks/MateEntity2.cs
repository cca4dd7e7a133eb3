// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IMateEntity2
    {
        dynamic ReferenceComponent { get; }
        dynamic ReferenceType2 { get; }
    }

    public interface MateEntity2 : IMateEntity2 { }
}
