// Stand-in for the SolidWorks API type library (SolidWorks.Interop.sldworks): declares only what the code calls.
using SolidWorks.Interop.swconst;

namespace SolidWorks.Interop.sldworks
{
    public interface IMathUtility
    {
        dynamic CreatePoint(object p1);
        dynamic CreateTransform(object p1);
        dynamic CreateVector(object p1);
    }

    public interface MathUtility : IMathUtility { }
}
