// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IMathVector
    {
        dynamic ArrayData { get; }
    }

    public interface MathVector : IMathVector { }
}
